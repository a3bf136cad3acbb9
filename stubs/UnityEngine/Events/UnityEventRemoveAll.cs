// Stand-in for Unity's UnityEvent.RemoveAllListeners: drops the listeners added in code.
namespace UnityEngine.Events
{
    public partial class UnityEvent
    {
        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }
    }
}
