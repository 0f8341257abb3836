// Stand-in for the DoozyUI plug-in (namespace DoozyUI): UIManager.ShowUiElement/HideUiElement find the UIElements of a
// name and category among the live objects (inactive ones too) and show or hide them; UIElement plays its in/out
// animation over game time (unscaled; instant when asked), moving from/to move.customPosition when move.enabled,
// raises OnInAnimationsFinish/OnOutAnimationsFinish when it ends, and hides itself after autoHideDelay when autoHide;
// isVisible is the state the host and tests read. UIButton holds OnClick (the scene, or a test, invokes it).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DoozyUI
{
    public static class UIManager
    {
        public static void ShowUiElement(string elementName, string elementCategory, bool instantAction = false)
        {
            foreach (UIElement e in find(elementName, elementCategory)) e.Show(instantAction);
        }
        public static void HideUiElement(string elementName, string elementCategory, bool instantAction = false)
        {
            foreach (UIElement e in find(elementName, elementCategory)) e.Hide(instantAction);
        }
        private static List<UIElement> find(string elementName, string elementCategory)
        {
            List<UIElement> found = new List<UIElement>();
            foreach (UIElement e in Resources.FindObjectsOfTypeAll<UIElement>())
                if (e && e.gameObject.scene.IsValid() && e.elementName == elementName && e.elementCategory == elementCategory) found.Add(e);
            return found;
        }
    }

    [System.Serializable]
    public class Move
    {
        public bool enabled;
        public Vector3 customPosition;
    }

    [System.Serializable]
    public class Anim
    {
        public float duration = 0.5f;
        public Move move = new Move();
    }

    public class UIElement : MonoBehaviour
    {
        public string elementName = "";
        public string elementCategory = "";
        public bool isVisible = true;
        public bool autoHide;
        public float autoHideDelay = 3f;
        public Anim inAnimations = new Anim();
        public Anim outAnimations = new Anim();
        public UnityEvent OnInAnimationsFinish = new UnityEvent();
        public UnityEvent OnOutAnimationsFinish = new UnityEvent();

        private enum State { Idle, In, Shown, Out }
        private State state;
        private float timer;
        private bool hasStart;
        private Vector3 startPosition;

        public void Show() { Show(false); }
        public void Show(bool instantAction)
        {
            keepStart();
            if (!gameObject.activeSelf) gameObject.SetActive(true);
            isVisible = true;
            begin(State.In, instantAction);
        }
        public void Hide() { Hide(false); }
        public void Hide(bool instantAction)
        {
            if (!isVisible && state == State.Idle) return;
            keepStart();
            begin(State.Out, instantAction);
        }

        private void keepStart()
        {
            if (hasStart) return;
            hasStart = true;
            startPosition = transform.localPosition;
        }
        private void begin(State s, bool instantAction)
        {
            state = s;
            timer = 0f;
            if (instantAction || !isActiveAndEnabled) step(float.MaxValue);
        }
        private void Update()
        {
            if (state != State.Idle) step(Time.unscaledDeltaTime);
        }
        private void step(float dt)
        {
            timer += dt;
            if (state == State.Shown)
            {
                if (!autoHide) state = State.Idle;
                else if (timer >= autoHideDelay) Hide(false);
                return;
            }
            Anim a = state == State.In ? inAnimations : outAnimations;
            float t = a.duration > 0f ? Mathf.Clamp01(timer / a.duration) : 1f;
            if (a.move.enabled)
                transform.localPosition = state == State.In ? Vector3.Lerp(a.move.customPosition, startPosition, t) : Vector3.Lerp(startPosition, a.move.customPosition, t);
            if (t < 1f) return;
            timer = 0f;
            if (state == State.In)
            {
                state = autoHide ? State.Shown : State.Idle;
                OnInAnimationsFinish.Invoke();
            }
            else
            {
                state = State.Idle;
                isVisible = false;
                OnOutAnimationsFinish.Invoke();
            }
        }
    }

    /// <summary>
    /// This stub has no click handling, so nothing fires OnClick unless code calls
    /// OnClick.Invoke(). DoozyUI's own UIButton invokes OnClick itself when the button is clicked.
    /// </summary>
    public class UIButton : MonoBehaviour
    {
        public UnityEvent OnClick = new UnityEvent();
    }
}
