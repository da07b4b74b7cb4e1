// Stand-in for the Unity engine API: the UI (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems) holds its values; buttons invoke their onClick listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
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
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEventBase
    {
        /// <summary>Listeners a scene wires (target, method, argument), copied with the object like Unity's persistent calls.</summary>
        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string method, object argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { Target = target, Method = method, Argument = argument == null ? null : Convert.ToString(argument, System.Globalization.CultureInfo.InvariantCulture), HasArgument = argument != null });
        }

        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }

        protected void InvokePersistent()
        {
            foreach (PersistentCall c in m_PersistentCalls.ToList())
            {
                c.Invoke();
            }
        }
    }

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
                throw new MissingMethodException(Target.GetType().Name, Method);
            }
            object[] args = HasArgument ? new[] { Convert.ChangeType(Argument, m.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) } : null;
            m.Invoke(Target, args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction a) { listeners.Add(a); }
        public void RemoveListener(UnityAction a) { listeners.Remove(a); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction a in listeners.ToList())
            {
                a();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> a) { listeners.Add(a); }
        public void RemoveListener(UnityAction<T0> a) { listeners.Remove(a); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke(T0 arg)
        {
            InvokePersistent();
            foreach (UnityAction<T0> a in listeners.ToList())
            {
                a(arg);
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
        public bool raycastTarget { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer cr = GetComponent<CanvasRenderer>();
                return cr != null ? cr : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
        public void CrossFadeColor(Color c, float duration, bool ignoreTimeScale, bool useAlpha) { canvasRenderer.SetColor(c); }
        public virtual void SetAllDirty() { }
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
        public Sprite overrideSprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public bool preserveAspect { get; set; }
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        private Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Rect uvRect { get; set; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = "";
        [SerializeField]
        private int m_FontSize = 14;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public bool resizeTextForBestFit { get; set; }
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;
        [SerializeField]
        private Graphic m_TargetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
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
        [Serializable]
        public class SliderEvent : Events.UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_Value;
        [SerializeField]
        private float m_MinValue;
        [SerializeField]
        private float m_MaxValue = 1;
        [SerializeField]
        private SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; } }
        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public float normalizedValue { get { return Mathf.InverseLerp(m_MinValue, m_MaxValue, m_Value); } set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); } }

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (v != m_Value)
                {
                    m_Value = v;
                    m_OnValueChanged.Invoke(v);
                }
            }
        }
    }
}
