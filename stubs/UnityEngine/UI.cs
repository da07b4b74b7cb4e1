// Stand-in for the Unity engine API: the UI (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems) holds its values; buttons invoke their onClick listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Controls hold their values as plain fields and fire no change events. A Button's onClick
    /// runs only the persistent calls added through AddPersistentListener, and each call's method
    /// is looked up by reflection when the event is invoked.
    /// </summary>
    public class CanvasRenderer : Component
    {
        private float alpha = 1;
        private Color color = Color.white;

        public float GetAlpha() { return alpha; }
        public void SetAlpha(float a) { alpha = a; }
        public Color GetColor() { return color; }
        public void SetColor(Color c) { color = c; }
    }
}

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object Target;
        public string Method;
        public string Argument;
        public bool HasArgument;

        internal void Invoke()
        {
            if (Target == null)
            {
                return;
            }
            MethodInfo m = Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == Method && x.GetParameters().Length == (HasArgument ? 1 : 0));
            if (m == null)
            {
                // Unity skips a persistent call whose method cannot be found, while this stub
                // throws.
                throw new MissingMethodException(Target.GetType().Name, Method);
            }
            object[] args = HasArgument ? new[] { Convert.ChangeType(Argument, m.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) } : null;
            m.Invoke(Target, args);
        }
    }

    [Serializable]
    public class UnityEvent
    {
        /// <summary>Listeners a scene wires (target, method, argument), copied with the object like Unity's persistent calls.</summary>
        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string method, object argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { Target = target, Method = method, Argument = argument == null ? null : Convert.ToString(argument, System.Globalization.CultureInfo.InvariantCulture), HasArgument = argument != null });
        }

        public void Invoke()
        {
            foreach (PersistentCall c in m_PersistentCalls.ToList())
            {
                c.Invoke();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private Material m_Material;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual Material material { get { return m_Material; } set { m_Material = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer cr = GetComponent<CanvasRenderer>();
                return cr != null ? cr : gameObject.AddComponent<CanvasRenderer>();
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1;

        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled,
        }

        public enum FillMethod
        {
            Horizontal,
            Vertical,
            Radial90,
            Radial180,
            Radial360,
        }

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public Type type { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;
        [SerializeField]
        private Graphic m_TargetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class Slider : Selectable
    {
        [SerializeField]
        private float m_Value;

        /// <summary>
        /// This setter clamps to 0..1 and raises no event. Unity's slider clamps to its minValue
        /// and maxValue, which default to 0 and 1. It also rounds when wholeNumbers is set and
        /// calls onValueChanged when the value changes.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }
}
