// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData: the pointer values a handler reads, set by
// whoever sends the event (the host or a test).
namespace UnityEngine.EventSystems
{
    public partial class PointerEventData
    {
        public Vector2 position { get; set; }
        public bool dragging { get; set; }
    }
}
