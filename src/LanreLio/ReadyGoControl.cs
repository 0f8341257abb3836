/*
 * Shows the countdown overlays and chains them through DoozyUI out-animation events.
 * addListener_ReadyGo shows Go once Ready finishes hiding. addListener_ReadyGoBat follows Ready
 * with the five-count element instead, and calls unityActionBatFinish when the one-count element
 * finishes hiding, so that action must be assigned before this call.
 */
using UnityEngine;
using UnityEngine.Events;
using DoozyUI;

namespace LanreLio
{

    public class ReadyGoControl : MonoBehaviour
    {

        public UIElement uIElementReady;
        public UIElement uIElementGo;
        public UIElement uIElementCountDown5;
        public UIElement uIElementCountDown1;
        public UnityAction unityActionBatFinish;

        public void ShowReady()
        {
            uIElementReady.Show();
        }
        public void ShowGo()
        {
            uIElementGo.Show();
        }
        /// <summary>
        /// Clears earlier listeners first so that switching between the two modes does not stack
        /// handlers on the same event.
        /// </summary>
        public void addListener_ReadyGo()
        {
            uIElementReady.OnOutAnimationsFinish.RemoveAllListeners();
            uIElementReady.OnOutAnimationsFinish.AddListener(() =>
            {
                uIElementGo.Show();
            });
        }
        public void addListener_ReadyGoBat()
        {
            uIElementReady.OnOutAnimationsFinish.RemoveAllListeners();
            uIElementCountDown1.OnOutAnimationsFinish.RemoveAllListeners();
            uIElementReady.OnOutAnimationsFinish.AddListener(() =>
            {
                uIElementCountDown5.Show();
            });
            uIElementCountDown1.OnOutAnimationsFinish.AddListener(unityActionBatFinish);
        }
    }

}
