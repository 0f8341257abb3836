/*
 * Holds back the end dialog's button actions until its hide animation finishes. Each button method
 * adds a listener to the out-animation event, and that listener removes itself after it runs.
 * Confirm hides the mask and restarts from level 0 with zero score; close hides the mask and
 * resumes the timer.
 */
using UnityEngine;
using UnityEngine.Events;
using DoozyUI;

namespace LanreLio
{
    public class ResetClickEvent : MonoBehaviour
    {

        public LanreLio lanreLio;
        public TimeManager timeManager;
        public UIElement uIElementEnd;

        public void onConfirmEvent()
        {
            uIElementEnd.OnOutAnimationsFinish.AddListener(eventConfirm);
        }
        public void onCloseEvent()
        {
            uIElementEnd.OnOutAnimationsFinish.AddListener(eventClose);
        }
        private void eventConfirm()
        {
            UIManager.HideUiElement("globalMask", "dialog");
            lanreLio.resetGameToZero();
            uIElementEnd.OnOutAnimationsFinish.RemoveListener(eventConfirm);
        }
        private void eventClose()
        {
            UIManager.HideUiElement("globalMask", "dialog");
            timeManager.timeSwitch(true);
            uIElementEnd.OnOutAnimationsFinish.RemoveListener(eventClose);
        }
    }

}
