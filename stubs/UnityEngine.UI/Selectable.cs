// Stand-in for UnityEngine.UI controls: Selectable (interactable), Button (onClick; Tap() is what a host touch does),
// Slider (clamped value with onValueChanged) and Scrollbar (value, kept by ScrollRect).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        /// <summary>True when a touch would reach it: active in the hierarchy, enabled and interactable.</summary>
        internal bool CanTap => isActiveAndEnabled && interactable;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        static readonly PerObject<Button, ButtonClickedEvent> clicks = new PerObject<Button, ButtonClickedEvent>();
        public ButtonClickedEvent onClick { get => clicks.Get(this); set => clicks.Set(this, value); }

        /// <summary>A tap from the host: fires onClick when the button is active, enabled and interactable.</summary>
        public void Tap()
        {
            if (CanTap) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        static readonly PerObject<Slider, SliderEvent> changes = new PerObject<Slider, SliderEvent>();
        public SliderEvent onValueChanged { get => changes.Get(this); set => changes.Set(this, value); }

        float min, max = 1f, current;
        public float minValue { get => min; set { min = value; Set(current); } }
        public float maxValue { get => max; set { max = value; Set(current); } }
        /// <summary>Clamped into [minValue, maxValue]; onValueChanged fires when it changes.</summary>
        public float value { get => current; set => Set(value); }

        void Set(float v)
        {
            v = Mathf.Clamp(v, Mathf.Min(min, max), Mathf.Max(min, max));
            if (current == v) return;
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        float current;
        public float value { get => current; set => current = Mathf.Clamp01(value); }
    }
}
