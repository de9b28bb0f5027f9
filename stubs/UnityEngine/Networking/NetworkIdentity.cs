// Stand-in for the engine's networking (UNet) identity component; its static update (run by the engine every frame,
// and by the game through reflection) runs the server's and the clients' polling of the transport.
namespace UnityEngine.Networking
{
    public class NetworkIdentity : MonoBehaviour
    {
        internal static void UNetStaticUpdate()
        {
            NetworkServer.Update();
            NetworkClient.UpdateClients();
        }
    }
}
