// Stand-in for UnityEngine.UI (engine): graphics and controls that keep their state and raise their events (no rendering).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public virtual bool raycastTarget { get; set; } = true;
        /// <summary>
        /// Gives null in this stub, unlike Unity, where a graphic without a texture reports the
        /// built-in white texture.
        /// </summary>
        public virtual Texture mainTexture => null;
        public RectTransform rectTransform => transform as RectTransform;
        // The renderer-side alpha that CrossFadeAlpha drives (color is left alone, as in Unity).
        public float crossFadeAlpha { get; private set; } = 1f;
        /// <summary>
        /// The alpha is set at once and both duration and ignoreTimeScale are ignored, unlike
        /// Unity, which fades the CanvasRenderer alpha over the given duration.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => crossFadeAlpha = alpha;
        /// <summary>
        /// Empty here, unlike Unity, where the dirty calls register the graphic for a layout and
        /// mesh rebuild; no rebuild happens in this stub.
        /// </summary>
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get => m_Fill; set => m_Fill = Mathf.Clamp01(value); }
        float m_Fill = 1f;
        public bool preserveAspect { get; set; }
        public override Texture mainTexture => sprite ? sprite.texture : null;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public override Texture mainTexture => texture;
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        string m_Text = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
        public bool resizeTextForBestFit { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public struct Navigation
    {
        [Flags] public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public SpriteState spriteState { get; set; }
        protected bool isPointerDown;

        // Interactable, and no enabled CanvasGroup above it (up to one that ignores its parents) turns interaction off.
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g && g.enabled)
                {
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) break;
                }
            }
            return true;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            // Unlike Unity, there is no check of the navigation mode before selecting, and no
            // colour or sprite transition follows the press.
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            isPointerDown = true;
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) isPointerDown = false;
        }

        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting) return;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;
        ToggleGroup m_Group;

        public ToggleGroup group
        {
            get => m_Group;
            set { if (m_Group) m_Group.m_Toggles.Remove(this); m_Group = value; if (value && !value.m_Toggles.Contains(this)) value.m_Toggles.Add(this); }
        }

        public bool isOn { get => m_IsOn; set => Set(value, true); }

        internal void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group && IsActive() && (m_IsOn || !m_Group.allowSwitchOff && !m_Group.AnyTogglesOn()))
            {
                m_IsOn = true;
                foreach (var t in m_Group.m_Toggles.ToArray()) if (t != this) t.Set(false, sendCallback);
            }
            if (sendCallback) onValueChanged?.Invoke(m_IsOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> m_Toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }
        internal bool AnyTogglesOn() => m_Toggles.Exists(t => t.isOn);
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float m_Min, m_Max = 1f, m_Value;
        bool m_Whole;

        public float minValue { get => m_Min; set { m_Min = value; Set(m_Value); } }
        public float maxValue { get => m_Max; set { m_Max = value; Set(m_Value); } }
        public bool wholeNumbers { get => m_Whole; set { m_Whole = value; Set(m_Value); } }
        public float value { get => m_Value; set => Set(value); }

        /// <summary>
        /// Only the clamped and rounded number changes; unlike Unity, no fill or handle rect is
        /// moved.
        /// </summary>
        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_Min, m_Max);
            if (m_Whole) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            onValueChanged?.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        string m_Text = "";
        public bool isFocused { get; internal set; }

        public string text
        {
            get => m_Text;
            set { value = value ?? ""; if (m_Text == value) return; m_Text = value; onValueChanged?.Invoke(value); }
        }
    }

    // Keeps the scroll position (0..1 each way, top-left at start); no content layout.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true, vertical = true;
        public Vector2 normalizedPosition { get; set; } = new Vector2(0f, 1f);
        public float verticalNormalizedPosition { get => normalizedPosition.y; set => normalizedPosition = new Vector2(normalizedPosition.x, value); }
    }

    /// <summary>
    /// Empty here: children are not clipped, unlike Unity's Mask.
    /// </summary>
    public class Mask : UIBehaviour { }

    public abstract class LayoutGroup : UIBehaviour { }
    /// <summary>
    /// Empty here: children are never arranged, unlike Unity's HorizontalLayoutGroup.
    /// </summary>
    public class HorizontalLayoutGroup : LayoutGroup { }
    // While enabled, places its active children in cells of cellSize, row by row from the upper left, as many
    // columns as fit its width (the flexible constraint).
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100f, 100f), spacing;

        void LateUpdate()
        {
            Rect r = ((RectTransform)transform).rect;
            int columns = Math.Max(1, (int)((r.width + spacing.x) / (cellSize.x + spacing.x))), i = 0;
            foreach (Transform child in transform)
            {
                // Only activeSelf is checked, so a child with a LayoutElement whose ignoreLayout
                // is true still gets a cell, unlike Unity's layout groups, which skip
                // inactive-in-hierarchy and ignoring children.
                if (!child.gameObject.activeSelf || !(child is RectTransform cell)) continue;
                cell.sizeDelta = cellSize;
                cell.localPosition = new Vector3(r.xMin + i % columns * (cellSize.x + spacing.x) + cellSize.x / 2,
                    r.yMax - i / columns * (cellSize.y + spacing.y) - cellSize.y / 2, cell.localPosition.z);
                i++;
            }
        }
    }

    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout { get; set; }
        public float preferredHeight { get; set; } = -1f;
        public float flexibleHeight { get; set; } = -1f;
    }

    /// <summary>
    /// Only stores the ratio; unlike Unity, the RectTransform is never resized to match it.
    /// </summary>
    public class AspectRatioFitter : UIBehaviour
    {
        public float aspectRatio { get; set; } = 1f;
    }

    public class GraphicRaycaster : BaseRaycaster { }
}
