/*
 * Runs the round countdown from 99. The owner must call doUpdate every frame; it does nothing
 * unless timeSwitch(true) has been called and time remains. Each whole second removes one from
 * now_Time. The last ten ticks pulse the text and turn the backgrounds red, and reaching zero
 * calls magicGirlManager.timeUpLines. tweenTimeToZero instead drains the remaining seconds into
 * score and then invokes tweenCallbackTimeZeroEnd. doAwake must run before init, because init
 * restores the background colour that doAwake records.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace LanreLio
{
    public class TimeManager : MonoBehaviour
    {
        public StartControl startControl;
        public ScoreManager scoreManager;
        public MagicGirlManager magicGirlManager;

        public Text textTime;
        public Image[] imagesTimeBackground;

        private float time;

        public int now_Time = 99;
        private bool time_flag;
        private Tween tweenTime;
        private Color colorTime;

        public TweenCallback tweenCallbackTimeZeroEnd;

        public void doAwake()
        {
            // Records the original background colour so that init can undo the red set during the
            // final countdown.
            colorTime = imagesTimeBackground[0].color;
        }

        public void init()
        {
            time = 0;
            timeSwitch(false);
            now_Time = 99;
            textTime.text = now_Time.ToString();
            // Restores the backgrounds that countDownAnimaition turned red.
            for (int i = 0; i < imagesTimeBackground.Length; i++) imagesTimeBackground[i].color = colorTime;
        }

        public void doUpdate()
        {
            if (time_flag&&now_Time>0)
            {
                showNowtime();
            }
        }
        public void timeSwitch(bool isOpen)
        {
            if (isOpen)
            {
                time_flag = true;
            }
            else
            {
                time_flag = false;
            }
        }
        private void showNowtime()
        {
            time += Time.deltaTime;
            // Seconds becomes 1 once the accumulated time reaches a full second. At 60 fps that
            // takes about 60 frames, after which time resets to 0, so any fraction beyond the
            // second is dropped.
            if (System.TimeSpan.FromSeconds(time).Seconds > 0)
            {
                time = 0;
                now_Time--;

                // Clearing the flag at zero stops the ticking even if timeSwitch is never called
                // again.
                if (now_Time == 0)
                {
                    time_flag = false;
                    magicGirlManager.timeUpLines();
                }
                // The test includes 0, so the final tick also pulses.
                if (now_Time <= 10)
                {
                    countDownAnimaition();
                }
                // "00" pads single digits, so 9 shows as "09". init writes 99 without this format.
                textTime.text = now_Time.ToString("00");
            }
        }

        private void countDownAnimaition()
        {
            AudioManager.playSE(15);
            textTime.transform.DOScale(1.5f,0.4f)
                .SetLoops(2,LoopType.Yoyo)
                .SetEase(Ease.InOutBack);
            for (int i = 0; i < imagesTimeBackground.Length; i++)
            {
                imagesTimeBackground[i].color = Color.red;
                imagesTimeBackground[i].rectTransform.DOScale(1.5f, 0.4f)
                                        .SetLoops(2, LoopType.Yoyo)
                                        .SetEase(Ease.InOutBack);
            }
        }

        public void tweenTimeToZero()
        {
            // Counts the int now_Time down to 0 over 1 second, after a 4 second delay.
            // SetUpdate(true) makes it ignore Time.timeScale.
            tweenTime = DOTween.To(() => now_Time, tween => now_Time = tween, 0, 1)
                .SetDelay(4)
                .SetEase(Ease.Linear)
                .SetUpdate(true);
            tweenTime.OnStart(
                () =>
                {
                    // Runs when the tween starts, after the delay and before any change to
                    // now_Time, so 35 seconds left gives 350 points.
                    scoreManager.addScore(now_Time * 10);
                }
            );
            tweenTime.onUpdate = onShowTime;
            tweenTime.OnComplete(
                tweenCallbackTimeZeroEnd
            );
        }
        private void onShowTime()
        {
            textTime.text = now_Time.ToString("00");
        }
    }
}
