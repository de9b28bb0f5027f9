// Stand-in for the engine's web request abort: cancels the request in flight, which then ends as a connection error.
using System.Threading;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequest
    {
        private readonly CancellationTokenSource m_Abort = new CancellationTokenSource();

        public void Abort() => m_Abort.Cancel();
    }
}
