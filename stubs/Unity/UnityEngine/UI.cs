// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: the components hold their state, and
// Player.Click delivers a click to an active object's IPointerClickHandler components.
namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class InputField : Behaviour { public string text = ""; }

    public class Button : Behaviour { public bool interactable = true; }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        internal static bool pointerOver;
        public static EventSystem current { get { return Object.FindObjectOfType<EventSystem>(); } }
        /// <summary>True only while a UI click is being delivered.</summary>
        public bool IsPointerOverGameObject() { return pointerOver; }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
