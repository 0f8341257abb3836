// Stand-in only (no Unity counterpart): what a host or test uses to drive the UI as a player would.
//   UIHost.Click(go)            pointer down, up and click on go as the input module sends them (Button.onClick, Toggle,
//                               EventTrigger entries, IPointer*Handler scripts all react).
//   UIHost.Press(go)/Release()  the two halves of a click; Scroll(go, delta) the wheel.
//   UIHost.Drag(go, from, to, steps)  begin-drag, `steps` drag moves one frame apart (Engine.Step between), end-drag.
//   UIHost.Exit(go)             pointer exit.
// Values are set straight on the components (slider.value = 3, toggle.isOn = true), which raise their events as in
// Unity. The game's text entry is IMGUI (GUI.TextField ...): see GUI.HostType / GUI.HostClickAt and Event.current.
using UnityEngine;
using UnityEngine.EventSystems;
namespace StandIn
{
    public static class UIHost
    {
        static UIHost() { Engine.OnReset += () => { pressed = null; }; }
        static PointerEventData pressed;
        static PointerEventData Data(GameObject go, Vector2 pos) => new PointerEventData(EventSystem.current) { position = pos, pressPosition = pos, pointerEnter = go, pointerCurrentRaycast = new RaycastResult { gameObject = go, screenPosition = pos } };
        public static void Click(GameObject go) => Click(go, Vector2.zero);
        public static void Click(GameObject go, Vector2 pos) { Press(go, pos); Release(); }
        public static PointerEventData Press(GameObject go) => Press(go, Vector2.zero);
        public static PointerEventData Press(GameObject go, Vector2 pos)
        {
            var d = Data(go, pos); d.eligibleForClick = true; d.clickCount = 1; d.clickTime = Time.unscaledTime;
            var p = ExecuteEvents.ExecuteHierarchy(go, d, ExecuteEvents.pointerDownHandler);
            if (p == null) p = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            d.pointerPress = p; d.rawPointerPress = go;
            d.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            pressed = d; return d;
        }
        public static void Release()
        {
            var d = pressed; if (d == null) return; pressed = null;
            ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler);
            var over = d.pointerCurrentRaycast.gameObject;
            if (d.pointerPress != null && d.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(over) && d.eligibleForClick)
                ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerClickHandler);
            d.eligibleForClick = false; d.pointerPress = null; d.rawPointerPress = null;
        }
        public static void Drag(GameObject go, Vector2 from, Vector2 to, int steps = 5, bool stepFrames = true)
        {
            var d = Press(go, from); d.eligibleForClick = false;
            ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.initializePotentialDrag);
            d.dragging = true; ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.beginDragHandler);
            for (int i = 1; i <= steps; i++)
            {
                var p = Vector2.Lerp(from, to, i / (float)steps); d.delta = p - d.position; d.position = p;
                ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.dragHandler);
                if (stepFrames) Engine.Step();
            }
            ExecuteEvents.ExecuteHierarchy(go, d, ExecuteEvents.dropHandler);
            ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.endDragHandler); d.dragging = false;
            Release();
        }
        public static void Scroll(GameObject go, Vector2 delta) { var d = Data(go, Vector2.zero); d.scrollDelta = delta; ExecuteEvents.ExecuteHierarchy(go, d, ExecuteEvents.scrollHandler); }
        public static void Exit(GameObject go) => ExecuteEvents.ExecuteHierarchy(go, Data(go, Vector2.zero), ExecuteEvents.pointerExitHandler);
    }
}
