// Stand-in for UnityEngine.EventSystems: the pointer handlers the engine stand-in sends touches to.
namespace UnityEngine.EventSystems {
    public class PointerEventData {
        public Vector2 position { get; set; }
    }

    public interface IPointerDownHandler {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler {
        void OnPointerUp(PointerEventData eventData);
    }
}
