// Stand-in for the engine's upward messages: every enabled script on the component's game object and on each of its
// ancestors, nearest first, that has the method is called.
namespace UnityEngine
{
    public partial class Component
    {
        public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.GetComponents<MonoBehaviour>())
                {
                    if (((MonoBehaviour)c).InvokeMessage(methodName, value)) received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
    }
}
