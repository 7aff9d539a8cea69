// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events, TMPro):
// components that hold their values and raise their events; nothing is drawn or laid out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners set in a scene (the inspector's) are kept as target and method and are copied by Instantiate; those added at run time are not.</summary>
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<(Object target, string method, object[] args)> m_persistent = new List<(Object, string, object[])>();

        /// <summary>Adds a listener as the inspector does: a method of a scene object, with fixed arguments or none (then the event's own).</summary>
        public void AddPersistentListener(Object target, string method, params object[] args) => m_persistent.Add((target, method, args));

        internal UnityEventBase CopyFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var p in m_persistent) copy.m_persistent.Add((map.TryGetValue(p.target, out var t) ? t : p.target, p.method, p.args));
            return copy;
        }

        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (var (target, method, args) in m_persistent.ToArray())
            {
                if (!Object.IsAlive(target)) continue;
                var a = args.Length > 0 ? args : eventArgs;
                var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == a.Length)
                    ?? target.GetType().GetMethods().First(x => x.Name == method && x.GetParameters().Length == 0);
                try
                {
                    var r = m.Invoke(target, m.GetParameters().Length == 0 ? new object[0] : a);
                    if (r is System.Collections.IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
                }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> m_calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_calls.Add(call);
        public void RemoveListener(UnityAction call) => m_calls.Remove(call);
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var c in m_calls.ToArray()) c();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => m_calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_calls.Remove(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var c in m_calls.ToArray()) c(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public Vector2 position;
        public InputButton button;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
    }

    /// <summary>
    /// The pointer is over the object the host put it on, or over nothing. A left press and release
    /// over the same object is a click on it, handled in this behaviour's Update.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_current;
        public static EventSystem current { get => s_current != null ? s_current : null; set => s_current = value; }
        [NonSerialized] public GameObject pointerOver;
        [NonSerialized] GameObject m_pressed;

        protected override void OnEnable() { if (s_current == null) s_current = this; }
        protected override void OnDisable() { if (s_current == this) s_current = null; }

        /// <summary>The object under the pointer and the objects it lies on, topmost first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Only the parent chain of the object set through MovePointer is returned.
            // Graphic.raycastTarget and CanvasGroup.blocksRaycasts are never read here, while in
            // Unity they decide what the pointer hits.
            for (var t = pointerOver != null && pointerOver.activeInHierarchy ? pointerOver.transform : null; t != null; t = t.parent)
                raycastResults.Add(new RaycastResult { gameObject = t.gameObject });
        }

        /// <summary>Moves the pointer onto an object, or off all (null): exit, then enter.</summary>
        public void MovePointer(GameObject target)
        {
            if (pointerOver == target) return;
            var data = new PointerEventData(this) { position = Input.mousePosition };
            if (pointerOver != null) foreach (var h in pointerOver.GetComponents<IPointerExitHandler>()) h.OnPointerExit(data);
            pointerOver = target;
            if (target != null) foreach (var h in target.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
        }

        void Update()
        {
            var target = pointerOver != null && pointerOver.activeInHierarchy ? pointerOver : null;
            if (Input.GetMouseButtonDown(0)) m_pressed = target;
            if (!Input.GetMouseButtonUp(0) || target == null || target != m_pressed) return;
            var data = new PointerEventData(this) { position = Input.mousePosition, button = PointerEventData.InputButton.Left };
            // Only components on the object under the pointer get the click. Unity sends it to the
            // nearest object up the parent chain that has a click handler, so a click on a
            // button's child reaches the button in Unity but not here.
            foreach (var h in target.GetComponents<IPointerClickHandler>())
                if (!(h is Behaviour b) || b.enabled) h.OnPointerClick(data);
        }
    }
}

namespace UnityEngine.TextCore.LowLevel
{
    public enum GlyphRenderMode { SMOOTH = 4117, SDFAA = 4169 }
}

namespace UnityEngine
{
    public class Font : Object { }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1), pressedColor = new Color(0.78f, 0.78f, 0.78f, 1),
            selectedColor = new Color(0.96f, 0.96f, 0.96f, 1), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
        };
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite, pressedSprite, selectedSprite, disabledSprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public SpriteState spriteState;
        public Graphic targetGraphic;
        /// <summary>
        /// Differs from Unity. There, image is only targetGraphic cast to Image. This stub falls
        /// back to the object's own Image when targetGraphic is not an Image.
        /// </summary>
        public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
        /// <summary>Selection only changes how a control is drawn.</summary>
        public void Select() { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // A parent CanvasGroup with interactable false does not block the click here, unlike
            // Unity, where Selectable also checks its CanvasGroups.
            if (eventData.button != PointerEventData.InputButton.Left || !isActiveAndEnabled || !interactable) return;
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        /// <summary>A change raises onValueChanged.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !isActiveAndEnabled || !interactable) return;
            isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        [SerializeField] float m_Value;

        /// <summary>Clamped to the range (rounded with wholeNumbers); a change raises onValueChanged.</summary>
        public float value
        {
            get => m_Value;
            set
            {
                var v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// A plain field in this stub. Unity's Scrollbar.value clamps to 0..1 and raises
        /// onValueChanged on a change.
        /// </summary>
        public float value;
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        /// <summary>
        /// A plain field here that moves nothing. In Unity, setting it scrolls the content and
        /// reading it reports where the content is.
        /// </summary>
        public float verticalNormalizedPosition = 1f;
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        /// <summary>
        /// These are empty in this stub. Unity's layout groups size and place their children in
        /// these calls.
        /// </summary>
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public class VerticalLayoutGroup : LayoutGroup { }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_FontAsset : Object
    {
        /// <summary>
        /// Every argument but the font's name is ignored, and no glyph atlas is built, unlike
        /// TextMesh Pro.
        /// </summary>
        public static TMP_FontAsset CreateFontAsset(Font font, int samplingPointSize, int atlasPadding, UnityEngine.TextCore.LowLevel.GlyphRenderMode renderMode, int atlasWidth, int atlasHeight)
            => new TMP_FontAsset { name = font.name };
    }

    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public string text = "";
        public TMP_FontAsset font;
        public Color outlineColor = Color.black;
        public float fontSize = 36;
        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
