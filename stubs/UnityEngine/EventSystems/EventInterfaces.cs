// Stand-in for Unity's UnityEngine.EventSystems pointer and drag handler interfaces.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unlike Unity's, these interfaces do not extend IEventSystemHandler.
    /// </summary>
    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
