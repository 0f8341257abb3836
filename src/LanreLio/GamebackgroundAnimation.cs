/*
 * Runs the game backdrop: trees sway in a staggered endless loop from Awake, fires can be started,
 * stopped or toggled at random, and candle eyes may flash after a failed match. Tree tweens are
 * tagged with the scene name as their DOTween id, so they can be found by that id later.
 */
using UnityEngine;
using DG.Tweening;

namespace LanreLio
{
    public class GamebackgroundAnimation : MonoBehaviour
    {
        public RectTransform[] rectTransformTrees;
        public ParticleSystem[] particleSystemsFires;
        public CanvasGroup canvasGroupCandleEyes;
        public RectTransform rectTransformCandleEyes;

        private float fTreeDelay;
        private float time;
        private float positionCandleEyesX;

        private int r_IndexPlay;

        void Awake()
        {
            canvasGroupCandleEyes.alpha = 0;
            // Saves the resting X, so each flash of the eyes moves relative to the same place.
            positionCandleEyesX = rectTransformCandleEyes.localPosition.x;
            shakingTrees(true);
        }
        /// <summary>
        /// 地動效果
        /// </summary>
        public void shakingTrees(bool isStart)
        {
            if (isStart)
            {
                for (int i = 0; i < rectTransformTrees.Length; i++)
                {
                    // Incremented before use, so the trees start after 1, 2, 3… seconds and sway
                    // out of step. It is set back to 0 so a later call starts again from 1.
                    fTreeDelay++;
                    // Rotates to 6 degrees on z over 2 s, then back, forever (-1 loops).
                    rectTransformTrees[i].DORotate(new Vector3(0, 0, 6), 2).SetDelay(fTreeDelay).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetId(SceneManagerAVG.SceneName.LanreLio.ToString());
                }
                fTreeDelay = 0;
            }
        }
        /// <summary>
        /// 火焰特效開啟
        /// </summary>
        public void playFires()
        {
            for (int i = 0; i < particleSystemsFires.Length; i++)
            {
                particleSystemsFires[i].Play();
            }
        }
        /// <summary>
        /// 火焰關閉
        /// </summary>
        public void StopFires()
        {
            for (int i = 0; i < particleSystemsFires.Length; i++)
            {
                particleSystemsFires[i].Stop();
            }
        }
        public void ShowCandleEyes()
        {
            // Random.Range with ints excludes 101, so the value is 1–100 and the eyes show with a
            // 30% chance.
            int r_ShowIndex = Random.Range(1, 101);
            if(r_ShowIndex <= 30)
            {
                canvasGroupCandleEyes.alpha = 1;
                // Two yoyo loops move the eyes 10 units left and back, and scale them to 1.5 and
                // back. The fade waits 1 s so they are seen first.
                rectTransformCandleEyes.DOLocalMoveX(positionCandleEyesX-10, 0.3f).SetEase(Ease.InOutBack).SetLoops(2, LoopType.Yoyo);
                rectTransformCandleEyes.DOScale(1.5f, 0.3f).SetEase(Ease.InOutBack).SetLoops(2, LoopType.Yoyo);
                canvasGroupCandleEyes.DOFade(0, 0.4f).SetDelay(1f);
            }
        }
        /// <summary>
        /// 隨機播放火焰
        /// </summary>
        void RangePlayFire()
        {
            time += Time.deltaTime;
            //超過5秒
            if (System.TimeSpan.FromSeconds(time).Seconds >= 5)
            {
                for (int i = 0; i < particleSystemsFires.Length; i++)
                {
                    // Random.Range(0, 2) with ints gives 0 or 1, so each fire is played or stopped
                    // with equal chance.
                    r_IndexPlay = Random.Range(0, 2);
                    if (r_IndexPlay == 0)
                    {
                        particleSystemsFires[i].Play();
                    }
                    else
                    {
                        particleSystemsFires[i].Stop();
                    }
                }
            }
        }
    }
}
