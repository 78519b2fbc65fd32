// Stand-in for Unity's UnityEngine.EventSystems: the event data classes and the handler interfaces the game implements.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    /// <summary>
    /// Carries no pointer data, unlike Unity's.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }
}
