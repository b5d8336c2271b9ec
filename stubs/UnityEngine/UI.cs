// Stand-in for Unity's uGUI (UnityEngine.UI, UnityEngine.Events, RectTransform): components that hold their state and events that call their listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Listeners added at run time are not copied by Instantiate (as in Unity); the list is made on first use.
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] List<Delegate> calls;
        protected List<Delegate> Calls => calls ??= new List<Delegate>();
        protected Delegate[] Snapshot() => Calls.ToArray();
        public int listenerCount => Calls.Count;   // stand-in reader
        public void RemoveAllListeners() => Calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Calls.Add(call);
        public void RemoveListener(UnityAction call) => Calls.Remove(call);
        public void Invoke() { foreach (UnityAction a in Snapshot()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => Calls.Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Snapshot()) a(arg0); }
    }
}

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        /// <summary>
        /// The stub has no pointer handling, so onClick runs only through Invoke; Unity's Button
        /// also invokes it on a click when the button is active and interactable.
        /// </summary>
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        float val;
        // Setting a different value (clamped to min..max) calls onValueChanged with it.
        public float value
        {
            get => val;
            set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == val) return; val = v; onValueChanged.Invoke(v); }
        }
    }

    public class InputField : Selectable
    {
        /// <summary>
        /// Setting text here only stores it, whereas Unity's InputField also raises onValueChanged.
        /// </summary>
        public string text { get; set; } = "";
    }
}
