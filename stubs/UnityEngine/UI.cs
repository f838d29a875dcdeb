// Stands in for the engine's UI (RectTransform, UnityEngine.UI, UnityEngine.EventSystems): state only, nothing drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    // Anchors and pivot are taken as centred: anchoredPosition is localPosition's x and y, and the
    // rect is sizeDelta around the pivot.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour { public Color color = Color.white; }

    public class Text : Graphic { public string text = ""; }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Button : MonoBehaviour { public UnityEvent onClick = new UnityEvent(); }

    public class Toggle : MonoBehaviour { public bool isOn; }

    // value stays within minValue..maxValue, also when the range changes.
    public class Slider : MonoBehaviour
    {
        float min, max = 1f, val;
        public float minValue { get => min; set { min = value; this.value = val; } }
        public float maxValue { get => max; set { max = value; this.value = val; } }
        public float value { get => val; set => val = Mathf.Clamp(value, min, max); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
    public class PointerEventData : BaseEventData { public PointerEventData(EventSystem eventSystem) : base(eventSystem) { } }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        GameObject selected;
        public GameObject currentSelectedGameObject => selected;

        // Only a change of selection sends OnDeselect to the old object, then OnSelect to the new one.
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == this.selected) return;
            var data = new BaseEventData(this);
            ExecuteEvents.Execute<IDeselectHandler>(this.selected, data, (h, d) => h.OnDeselect(d));
            this.selected = selected;
            ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
        }

        private void OnEnable() => current = this;
        private void OnDisable() { if ((object)current == this) current = null; }
        internal static void ResetState() => current = null;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, BaseEventData eventData);
        public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);

        // Calls functor on each enabled component of target that implements T; true if there was one.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            bool any = false;
            foreach (var c in target.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) { functor(h, eventData); any = true; }
            return any;
        }
    }
}
