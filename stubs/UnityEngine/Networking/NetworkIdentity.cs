// Stand-in for the engine's networking (UNet) identity component; its static update (called by the game through
// reflection) runs the server's and the clients' polling of the transport.
namespace UnityEngine.Networking
{
    public class NetworkIdentity : MonoBehaviour
    {
        private static void UNetStaticUpdate()
        {
            NetworkServer.Update();
            NetworkClient.UpdateClients();
        }
    }
}
