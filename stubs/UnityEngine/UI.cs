// Stand-in for the Unity engine's UI and events (UnityEngine.UI, UnityEngine.Events): the widgets
// hold what they would show; a click is the host calling Button.onClick.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> m_calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in m_calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        /// <summary>Sizes the image to its sprite; the blank placeholder sprites have no size of their own.</summary>
        public void SetNativeSize()
        {
        }
    }

    public class Slider : Behaviour
    {
        float m_value;

        public float value
        {
            get => m_value;
            set => m_value = System.Math.Clamp(value, 0f, 1f);
        }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public bool interactable { get; set; } = true;
    }
}
