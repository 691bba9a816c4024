// Stand-in for Unity's UI and event system types (UnityEngine.UI, .EventSystems, .Events, .Serialization):
// Selectable, Button (onClick on a click), Text, Image (CrossFadeAlpha), the pointer handler interfaces and
// PointerEventData, the input modules, UnityEvent. Pointer events are dispatched by Engine.cs.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAs : System.Attribute { public FormerlySerializedAs(string oldName) { } }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public class BaseInputModule : UIBehaviour { }
    public class StandaloneInputModule : BaseInputModule { }

    public class PointerEventData
    {
        public Vector2 pressPosition;
        public Camera pressEventCamera;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour { }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fadeFrom = 1, fadeTo = 1, fadeStart, fadeDuration;

        public float alpha { get { return fadeDuration <= 0 ? fadeTo : Mathf.Lerp(fadeFrom, fadeTo, (Time.time - fadeStart) / fadeDuration); } }

        /// <summary>
        /// Here ignoreTimeScale is ignored, and the fade is kept on the Image for its alpha
        /// property. Unity fades the CanvasRenderer's alpha, and its Image has no alpha member.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = this.alpha;
            fadeTo = alpha;
            fadeStart = Time.time;
            fadeDuration = duration;
        }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public bool interactable = true;
        public Animator animator { get { return GetComponent<Animator>(); } }
        public Image image { get { return GetComponent<Image>(); } }
        /// <summary>
        /// This is empty here. Unity's Selectable selects itself and enters its pressed state.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }
}
