// Stand-in for the engine's web request abort (cancels the request in flight, which then ends as a connection error)
// and its single response header lookup (null before a response or when the header is absent).
using System.Threading;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequest
    {
        private readonly CancellationTokenSource m_Abort = new CancellationTokenSource();

        public void Abort() => m_Abort.Cancel();

        public string GetResponseHeader(string name) =>
            _responseHeaders != null && _responseHeaders.TryGetValue(name, out var value) ? value : null;
    }
}
