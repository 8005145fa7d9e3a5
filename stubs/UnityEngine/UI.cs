// Stand-in for the game engine's UI widgets (UnityEngine.UI), their events (UnityEngine.Events) and
// the pointer interface (UnityEngine.EventSystems). Widgets only hold their values; the host shows
// them and clicks them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) { listeners.Add(call); }
        public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) { listeners.Add(call); }
        public void Invoke(T value) { foreach (Action<T> call in listeners.ToArray()) call(value); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>fillAmount is kept within 0..1.</summary>
    public class Image : Behaviour
    {
        public Sprite sprite;
        float fill = 1f;
        public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }
    }

    /// <summary>Its image is the Image on the same GameObject.</summary>
    public class Button : Behaviour
    {
        public readonly UnityEvent onClick = new UnityEvent();
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Toggle : Behaviour
    {
        public bool isOn = true;
        public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
    }
}
