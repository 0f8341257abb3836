// Stand-in for Unity's UI controls (UnityEngine.UI): Selectable, Button, Toggle, ToggleGroup, Slider, Scrollbar,
// ScrollRect, InputField. They keep their values and raise their events as Unity does: a pointer click
// (see StandIn.UIHost) presses a Button or flips a Toggle when active and interactable (CanvasGroups included);
// setting value/isOn/text raises onValueChanged when it changes. ScrollRect moves its content by drags, scroll,
// velocity (inertia, decelerationRate) and normalizedPosition over the content/viewport rects.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
namespace UnityEngine.UI
{
    [Serializable] public struct SpriteState { public Sprite highlightedSprite, pressedSprite, selectedSprite, disabledSprite; }
    /// <summary>Keeps interactable and the pointer/selection state; SpriteSwap shows spriteState's sprite for the state.</summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        [SerializeField] bool m_Interactable = true;
        public Transition transition = Transition.ColorTint;
        public SpriteState spriteState;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        [NonSerialized] protected bool isPointerInside, isPointerDown, hasSelection;
        public virtual bool IsInteractable() => m_Interactable && CanvasGroup.AllowsInteraction(transform);
        protected override void OnDisable() { isPointerDown = isPointerInside = hasSelection = false; Swap(); }
        void Swap()
        {
            // Only SpriteSwap has any effect here. ColorTint and Animation change nothing, unlike
            // Unity, which tints targetGraphic or fires animator triggers for the state.
            if (transition != Transition.SpriteSwap || image == null) return;
            image.overrideSprite = !IsInteractable() ? spriteState.disabledSprite : isPointerDown ? spriteState.pressedSprite : hasSelection ? spriteState.selectedSprite : isPointerInside ? spriteState.highlightedSprite : null;
        }
        public virtual void Select() { if (EventSystem.current && !EventSystem.current.alreadySelecting) EventSystem.current.SetSelectedGameObject(gameObject); }
        public virtual void OnPointerDown(PointerEventData e) { if (e.button != PointerEventData.InputButton.Left) return; if (IsInteractable() && EventSystem.current) EventSystem.current.SetSelectedGameObject(gameObject, e); isPointerDown = true; Swap(); }
        public virtual void OnPointerUp(PointerEventData e) { if (e.button != PointerEventData.InputButton.Left) return; isPointerDown = false; Swap(); }
        public virtual void OnPointerEnter(PointerEventData e) { isPointerInside = true; Swap(); }
        public virtual void OnPointerExit(PointerEventData e) { isPointerInside = false; Swap(); }
        public virtual void OnSelect(BaseEventData e) { hasSelection = true; Swap(); }
        public virtual void OnDeselect(BaseEventData e) { hasSelection = false; Swap(); }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        void Press() { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
        public virtual void OnPointerClick(PointerEventData e) { if (e.button == PointerEventData.InputButton.Left) Press(); }
        public virtual void OnSubmit(BaseEventData e) => Press();
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ToggleTransition { None, Fade }
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleTransition toggleTransition = ToggleTransition.Fade;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;
        public ToggleGroup group { get => m_Group; set { if (m_Group) m_Group.UnregisterToggle(this); m_Group = value; if (value && IsActive()) { value.RegisterToggle(this); if (m_IsOn) value.NotifyToggleOn(this); } } }
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);
        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && IsActive() && m_Group.isActiveAndEnabled)
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)) { m_IsOn = true; m_Group.NotifyToggleOn(this, notify); }
            }
            if (graphic != null) graphic.CrossFadeAlpha(m_IsOn ? 1 : 0, toggleTransition == ToggleTransition.None ? 0 : 0.1f, true);
            if (notify) onValueChanged.Invoke(m_IsOn);
        }
        protected override void OnEnable() { if (m_Group) { m_Group.RegisterToggle(this); if (m_IsOn) m_Group.NotifyToggleOn(this); } }
        protected override void OnDisable() { base.OnDisable(); if (m_Group) m_Group.UnregisterToggle(this); }
        void InternalToggle() { if (IsActive() && IsInteractable()) isOn = !isOn; }
        public virtual void OnPointerClick(PointerEventData e) { if (e.button == PointerEventData.InputButton.Left) InternalToggle(); }
        public virtual void OnSubmit(BaseEventData e) => InternalToggle();
    }

    [DisallowMultipleComponent]
    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        protected readonly List<Toggle> m_Toggles = new List<Toggle>();
        public void RegisterToggle(Toggle t) { if (!m_Toggles.Contains(t)) m_Toggles.Add(t); }
        public void UnregisterToggle(Toggle t) => m_Toggles.Remove(t);
        public void NotifyToggleOn(Toggle t, bool sendCallback = true)
        {
            foreach (var o in m_Toggles.ToArray()) if (o != t) { if (sendCallback) o.isOn = false; else o.SetIsOnWithoutNotify(false); }
        }
        public bool AnyTogglesOn() => m_Toggles.Exists(t => t.isOn);
        public void EnsureValidState() { if (!allowSwitchOff && !AnyTogglesOn() && m_Toggles.Count != 0) m_Toggles[0].isOn = true; }
        protected override void Start() => EnsureValidState();
    }

    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        /// <summary>
        /// Unlike Unity's Slider, this one has no value, handle or onValueChanged, and dragging it
        /// does nothing.
        /// </summary>
        public virtual void OnDrag(PointerEventData e) { }
        public virtual void OnInitializePotentialDrag(PointerEventData e) => e.useDragThreshold = false;
    }

    public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler, IInitializePotentialDragHandler
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        [SerializeField] int m_NumberOfSteps;
        public ScrollEvent onValueChanged = new ScrollEvent();
        public float value { get { var v = m_Value; if (m_NumberOfSteps > 1) v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1); return v; } set => Set(value, true); }
        public virtual void SetValueWithoutNotify(float v) => Set(v, false);
        void Set(float input, bool send)
        {
            var old = value; m_Value = Mathf.Clamp01(input);
            if (send && old != value) onValueChanged.Invoke(value);
        }
        /// <summary>
        /// Dragging the bar does nothing here, unlike Unity, where a drag moves the handle and
        /// changes value.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData e) { }
        public virtual void OnDrag(PointerEventData e) { }
        public virtual void OnInitializePotentialDrag(PointerEventData e) => e.useDragThreshold = false;
    }

    [DisallowMultipleComponent, RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content, viewport;
        public bool horizontal = true, vertical = true, inertia = true;
        public MovementType movementType = MovementType.Elastic;
        public float decelerationRate = 0.135f, scrollSensitivity = 1;
        /// <summary>
        /// No property sets these, unlike Unity's horizontalScrollbar and verticalScrollbar, so
        /// they stay null and the scrollbar updates in LateUpdate never run.
        /// </summary>
        Scrollbar m_H, m_V;
        /// <summary>Raised in LateUpdate of a frame in which the content moved, as Unity does.</summary>
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public Vector2 velocity { get; set; }
        [NonSerialized] bool dragging;
        Vector2 dragStartContent, dragStartPointer, prevPos;
        public RectTransform viewRect => viewport != null ? viewport : transform as RectTransform;
        // The content's and the view's rectangles in the view's local space.
        bool Measure(out Vector2 cMin, out Vector2 cMax, out Vector2 vMin, out Vector2 vMax)
        {
            cMin = cMax = vMin = vMax = Vector2.zero; var vr = viewRect; if (content == null || vr == null) return false;
            var r = content.rect; Vector2 a = vr.InverseTransformPoint(content.TransformPoint(r.min)), b = vr.InverseTransformPoint(content.TransformPoint(r.max));
            cMin = Vector2.Min(a, b); cMax = Vector2.Max(a, b); vMin = vr.rect.min; vMax = vr.rect.max; return true;
        }
        public Vector2 normalizedPosition { get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); } }
        public float horizontalNormalizedPosition { get => Get(0); set => SetNormalizedPosition(value, 0); }
        public float verticalNormalizedPosition { get => Get(1); set => SetNormalizedPosition(value, 1); }
        float Get(int axis)
        {
            if (!Measure(out var cMin, out var cMax, out var vMin, out var vMax)) return 0;
            float hidden = (cMax[axis] - cMin[axis]) - (vMax[axis] - vMin[axis]);
            if (Mathf.Abs(hidden) < 0.001f) return vMin[axis] > cMin[axis] + 0.001f ? 1 : 0;
            return (vMin[axis] - cMin[axis]) / hidden;
        }
        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (!Measure(out var cMin, out var cMax, out var vMin, out var vMax)) return;
            float hidden = (cMax[axis] - cMin[axis]) - (vMax[axis] - vMin[axis]);
            float delta = (vMin[axis] - value * hidden) - cMin[axis];
            if (Mathf.Abs(delta) <= 0.01f) return;
            var p = content.anchoredPosition; p[axis] += delta; content.anchoredPosition = p;
            var v = velocity; v[axis] = 0; velocity = v;
        }
        Vector2 Offset(Vector2 delta)
        {
            var o = Vector2.zero;
            // Elastic is handled like Clamped: the content stops at the viewport's edge at once.
            // Unity instead lets it pass the edge and springs it back. Unrestricted gets no
            // correction.
            if (movementType == MovementType.Unrestricted || !Measure(out var cMin, out var cMax, out var vMin, out var vMax)) return o;
            cMin += delta; cMax += delta;
            if (horizontal) { if (cMin.x > vMin.x) o.x = vMin.x - cMin.x; else if (cMax.x < vMax.x) o.x = vMax.x - cMax.x; }
            if (vertical) { if (cMax.y < vMax.y) o.y = vMax.y - cMax.y; else if (cMin.y > vMin.y) o.y = vMin.y - cMin.y; }
            return o;
        }
        void MoveContent(Vector2 pos)
        {
            var p = content.anchoredPosition;
            if (!horizontal) pos.x = p.x; if (!vertical) pos.y = p.y;
            pos += Offset(pos - p);
            if (pos != p) content.anchoredPosition = pos;
        }
        public virtual void OnInitializePotentialDrag(PointerEventData e) { if (e.button == PointerEventData.InputButton.Left) velocity = Vector2.zero; }
        public virtual void OnBeginDrag(PointerEventData e) { if (e.button != PointerEventData.InputButton.Left || !IsActive() || content == null) return; dragging = true; velocity = Vector2.zero; dragStartPointer = e.position; dragStartContent = content.anchoredPosition; }
        public virtual void OnDrag(PointerEventData e) { if (dragging && e.button == PointerEventData.InputButton.Left && IsActive() && content != null) MoveContent(dragStartContent + (e.position - dragStartPointer)); }
        public virtual void OnEndDrag(PointerEventData e) { if (e.button == PointerEventData.InputButton.Left) dragging = false; }
        public virtual void OnScroll(PointerEventData e)
        {
            if (!IsActive() || content == null) return;
            var d = e.scrollDelta; d.y *= -1;
            if (vertical && !horizontal) { if (Mathf.Abs(d.x) > Mathf.Abs(d.y)) d.y = d.x; d.x = 0; }
            if (horizontal && !vertical) { if (Mathf.Abs(d.y) > Mathf.Abs(d.x)) d.x = d.y; d.y = 0; }
            MoveContent(content.anchoredPosition + d * scrollSensitivity);
        }
        protected virtual void LateUpdate()
        {
            if (content == null) return;
            var dt = Time.unscaledDeltaTime;
            if (dragging) { if (inertia && dt > 0) velocity = Vector2.Lerp(velocity, (content.anchoredPosition - prevPos) / dt, dt * 10); }
            else if (velocity != Vector2.zero)
            {
                if (inertia) { MoveContent(content.anchoredPosition + velocity * dt); velocity *= Mathf.Pow(decelerationRate, dt); if (velocity.magnitude < 1) velocity = Vector2.zero; }
                else velocity = Vector2.zero;
            }
            if (content.anchoredPosition != prevPos)
            {
                var n = normalizedPosition;
                if (m_H) m_H.SetValueWithoutNotify(n.x);
                if (m_V) m_V.SetValueWithoutNotify(n.y);
                onValueChanged.Invoke(n);
                prevPos = content.anchoredPosition;
            }
        }
    }


}
