// Stand-in for the Unity engine: the UI classes, the event system and the post-processing behaviour
// that the game's scripts use. Like Unity's, an event holds calls made of a target, a method name and
// an argument, so a prefab's button calls the clone's component after Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public class PersistentCall
    {
        public Object target;
        public string method;
        public object argument;
    }

    public class UnityEvent
    {
        public List<PersistentCall> calls = new List<PersistentCall>();

        public void AddCall(Object target, string method, object argument = null) =>
            calls.Add(new PersistentCall { target = target, method = method, argument = argument });

        /// <summary>Calls each target's method with its own argument, else with value.</summary>
        public void Invoke(object value = null)
        {
            foreach (PersistentCall c in calls.ToList())
                if (c.target && !Engine.CallMethod(c.target, c.method, c.argument ?? value, true))
                    Debug.LogError("Missing method " + c.method + " on " + c.target.name);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public bool IsInteractable() => interactable;
        public bool IsActive() => enabled && gameObject.activeInHierarchy;
        public void Select() => EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        [SerializeField] bool m_IsOn;
        public UnityEvent onValueChanged = new UnityEvent();
        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;
        public float minValue = 0f, maxValue = 1f;
        public UnityEvent onValueChanged = new UnityEvent();
        public float value
        {
            get => m_Value;
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : Behaviour { public float verticalNormalizedPosition = 1f; }

    public class RectOffset { public int left, right, top, bottom; }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public RectOffset padding = new RectOffset();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public class EventSystem : Behaviour
    {
        /// <summary>
        /// One instance exists from the start here, so current is never null. In Unity it is null
        /// until an EventSystem component is enabled in the scene.
        /// </summary>
        public static EventSystem current = new EventSystem();
        [NonSerialized] GameObject selected;
        public GameObject currentSelectedGameObject => selected ? selected : null;
        public void SetSelectedGameObject(GameObject obj) => selected = obj;
        /// <summary>The host's pointer is never over the UI.</summary>
        public bool IsPointerOverGameObject() => false;
    }
}

namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// An empty class here. The library's behaviour applies its profile's effects to the camera's
    /// image.
    /// </summary>
    public class PostProcessingBehaviour : MonoBehaviour { }
}
