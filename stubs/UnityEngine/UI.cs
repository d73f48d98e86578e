// Stand-in for Unity's UI (Image, Text, Slider, Button), its events (UnityEvent) and the event
// system's pointer interfaces. The host's click, slide, down, drag and up commands come in here.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Imitates Unity's UI events, widgets and pointer interfaces, and adds Pointer, which sends
    /// each host command to the active object found by name. Pointer keeps each pressed object's
    /// event data from down until up, so drag deltas run from the last position.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T value);

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke()
        {
            foreach (UnityAction call in new List<UnityAction>(listeners))
            {
                call();
            }
        }
    }

    public class UnityEvent<T>
    {
        List<UnityAction<T>> listeners = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> call) { listeners.Add(call); }
        public void Invoke(T value)
        {
            foreach (UnityAction<T> call in new List<UnityAction<T>>(listeners))
            {
                call(value);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
    }

    public sealed class Text : Graphic
    {
        public string text = "";
    }

    public sealed class Button : Behaviour
    {
        public bool interactable = true;
        [NonSerialized] public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public sealed class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1;
        public bool wholeNumbers;
        float current;
        [NonSerialized] public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();

        // A change calls onValueChanged, as Unity's slider does.
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(wholeNumbers ? (float)Math.Round(value) : value, minValue, maxValue);
                if (v != current)
                {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public Camera pressEventCamera;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // The point relative to the rect's position (its pivot).
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.position;
            localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
            return true;
        }
    }

    // The player's touch input: the host's down, drag and up commands.
    public static class Pointer
    {
        static Dictionary<string, PointerEventData> held = new Dictionary<string, PointerEventData>();

        public static bool Down(string name, float x, float y)
        {
            GameObject go = Engine.FindActive(name);
            if (go == null)
            {
                return false;
            }
            PointerEventData data = new PointerEventData { position = new Vector2(x, y), pressEventCamera = Camera.main };
            held[name] = data;
            foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(go))
            {
                h.OnPointerDown(data);
            }
            return true;
        }

        public static bool Drag(string name, float x, float y)
        {
            GameObject go = Engine.FindActive(name);
            PointerEventData data;
            if (go == null || !held.TryGetValue(name, out data))
            {
                return false;
            }
            data.delta = new Vector2(x, y) - data.position;
            data.position = new Vector2(x, y);
            foreach (IDragHandler h in Handlers<IDragHandler>(go))
            {
                h.OnDrag(data);
            }
            return true;
        }

        public static bool Up(string name)
        {
            GameObject go = Engine.FindActive(name);
            PointerEventData data;
            if (!held.TryGetValue(name, out data))
            {
                return false;
            }
            held.Remove(name);
            data.delta = Vector2.zero;
            if (go != null)
            {
                foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(go))
                {
                    h.OnPointerUp(data);
                }
            }
            return true;
        }

        static List<T> Handlers<T>(GameObject go)
        {
            List<T> list = new List<T>();
            foreach (Component c in go.components)
            {
                if (c is T && (!(c is Behaviour) || ((Behaviour)c).enabled))
                {
                    list.Add((T)(object)c);
                }
            }
            return list;
        }

        public static void Clear() { held.Clear(); }

        public static bool Click(string name)
        {
            GameObject go = Engine.FindActive(name);
            UI.Button button = go == null ? null : go.GetComponent<UI.Button>();
            // Only interactable is checked here; Unity's button also ignores a press while the
            // component is disabled.
            if (button == null || !button.interactable)
            {
                return false;
            }
            button.onClick.Invoke();
            return true;
        }

        public static bool Slide(string name, float value)
        {
            GameObject go = Engine.FindActive(name);
            UI.Slider slider = go == null ? null : go.GetComponent<UI.Slider>();
            if (slider == null)
            {
                return false;
            }
            slider.value = value;
            return true;
        }
    }
}
