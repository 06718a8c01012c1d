// A plain stand-in for the Unity engine: UI components, events and the event system.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T>(T arg);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }

    public class UnityEvent<T>
    {
        readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();

        public void AddListener(UnityAction<T> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T arg)
        {
            foreach (UnityAction<T> call in listeners.ToArray())
                call(arg);
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>UI is clicked by name, never through the ground pointer.</summary>
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        public bool IsPointerOverGameObject()
        {
            // Always false; Unity returns true while the pointer is over a UI object handled by
            // the event system.
            return false;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
    }
}
