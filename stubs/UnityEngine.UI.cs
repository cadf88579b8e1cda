// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and its drag handlers
// (UnityEngine.EventSystems): only the members that src/ and example/ call. Nothing is drawn; the
// host reads the components' values and calls the handlers as the event system would.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            listeners.ForEach(call => call());
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<Action<T0>> listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            listeners.ForEach(call => call(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public float fillAmount = 1;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Component
    {
        private float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>Kept between 0 and 1; a change calls onValueChanged, as a user's drag does.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float next = Math.Clamp(value, 0, 1);
                if (next != current)
                {
                    current = next;
                    onValueChanged.Invoke(next);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>position: where the pointer is, in world terms (Unity gives a screen point).</summary>
    public class PointerEventData
    {
        public Vector3 position;
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
