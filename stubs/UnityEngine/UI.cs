// Stand-in for the Unity engine's UI, events and TextMesh Pro: it draws nothing; the controls
// keep their values and fire their events.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T value);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T>
    {
        readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> call) { listeners.Add(call); }
        public void Invoke(T value) { foreach (var l in listeners.ToArray()) l(value); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color = Color.white;

        /// <summary>The colour reaches the target over the duration; the alpha is kept unless useAlpha.</summary>
        public void CrossFadeColor(Color target, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            // Unlike Unity, which fades the CanvasRenderer colour and leaves color as set, this
            // stub writes the fade into color, and StopAllCoroutines also ends any other coroutine
            // on the component.
            if (!useAlpha) target.a = color.a;
            StopAllCoroutines();
            if (duration <= 0 || !gameObject.activeInHierarchy) color = target;
            else StartCoroutine(Fade(color, target, duration, ignoreTimeScale));
        }

        IEnumerator Fade(Color from, Color to, float duration, bool ignoreTimeScale)
        {
            for (float t = 0; t < duration;)
            {
                yield return null;
                t += ignoreTimeScale ? Engine.FrameTime : Time.deltaTime;
                color = Color.Lerp(from, to, t / duration);
            }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float current;
        public float minValue = 0, maxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Clamped to minValue..maxValue; onValueChanged fires when it changes.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (value == on) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TMP_Dropdown : UnityEngine.UI.Selectable
    {
        /// <summary>
        /// This is a plain field here, while Unity's TMP_Dropdown.value setter clamps to the
        /// options and fires onValueChanged.
        /// </summary>
        public int value;
    }

    public abstract class TMP_InputValidator : UnityEngine.ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
