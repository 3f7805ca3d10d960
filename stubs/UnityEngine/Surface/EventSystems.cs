// Stands in for Unity's EventSystems: the selected object with its select/deselect calls, event data, handler interfaces; no pointer raycasts.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        GameObject selected;
        public GameObject currentSelectedGameObject => selected;
        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }
        public void SetSelectedGameObject(GameObject selected)
        {
            if (ReferenceEquals(selected, this.selected)) return;
            var data = new BaseEventData(this);
            GameObject old = this.selected;
            this.selected = selected;
            if (old != null) foreach (var h in old.GetComponents<IDeselectHandler>()) if (ShouldSend(h)) h.OnDeselect(data);
            if (selected != null) foreach (var h in selected.GetComponents<ISelectHandler>()) if (ShouldSend(h)) h.OnSelect(data);
        }
        static bool ShouldSend(object h) => !(h is Behaviour b) || b.isActiveAndEnabled;
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        public bool active { get; private set; }
        public virtual void ActivateModule() { active = true; }
        public virtual void DeactivateModule() { active = false; }
    }
    public class StandaloneInputModule : BaseInputModule { public bool allowActivationOnMobileDevice; }
    public class TouchInputModule : BaseInputModule { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
        readonly EventSystem eventSystem;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
}
