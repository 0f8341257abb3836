/*
 * Keeps the running score and its on-screen counter, capped at 9,999,999. addScore raises the
 * target and tweens the shown value toward it over one second, playing a looping tick sound while
 * any counting tween is active. setNextLevelScore and setGameOverScroe write results into
 * GameManager, where the next reset reads them.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace LanreLio
{
    public class ScoreManager : MonoBehaviour
    {

        public Text nowText;
        public Text hightText;
        public TimeManager timeManager;
        private int iScoreNow = 0;
        private int iScoreEnd;
        private int iBestScore;
        private Tween tweenerScore;
        private int iCountingTweens = 0;
        /// <summary>
        /// Builds a paused yoyo tween on the timer's transform that works as a repeating 0.05 s
        /// timer, playing sound 17 on each step. startAudio plays or pauses it by its id.
        /// </summary>
        private void Awake()
        {
            timeManager.transform.DOScale(1f, 0.05f).SetLoops(-1, LoopType.Yoyo).SetId("scoreAudio").OnStepComplete(delegate
            {
                AudioManager.playSE(17, 1);
            }).Pause();
        }

        public void init(int score)
        {
            if (score == 0)
            {
                iScoreNow = 0;
                iScoreEnd = 0;
            }
            else
            {
                iScoreNow = score;
                iScoreEnd = score;
            }
            iBestScore = GameManager.Best;
            hightText.text = GameManager.Best.ToString("0000000");
            nowText.text = iScoreNow.ToString("0000000");

        }
        /// <summary>
        /// Each call starts a new one-second tween from the currently shown value to the new
        /// target, and SetUpdate(true) keeps it running when Unity's time scale is zero. For two
        /// quick adds of 100 from 0, the second tween runs from wherever the first has reached up
        /// to 200. iCountingTweens stops the tick sound only when the last tween finishes.
        /// </summary>
        public void addScore(int scores)
        {

            iScoreEnd += scores;
            iCountingTweens++;
            if (iScoreEnd > 9999999)
            {
                iScoreEnd = 9999999;
            }

            startAudio(true);
            tweenerScore = DOTween.To(() => iScoreNow, tween => iScoreNow = tween, iScoreEnd, 1).SetEase(Ease.Linear).SetUpdate(true);
            tweenerScore.onUpdate = OnScoreUpdate;
            tweenerScore.OnComplete(() =>
            {
                if (--iCountingTweens == 0)
                {
                    startAudio(false);
                }
            });

        }
        private void OnScoreUpdate()
        {//显示当前结果
            nowText.text = iScoreNow.ToString("0000000");
        }
        public int getNowScroe()
        {
            return iScoreNow;
        }
        public int getBestScroe()
        {
            return iBestScore;
        }
        /// <summary>
        /// The bonus is 200 plus 10 times timeManager.now_Time, so a value of 30 gives 500. It adds
        /// to the target score rather than the shown value, so a count still in progress does not
        /// lower the total.
        /// </summary>
        public void setNextLevelScore()
        {
            int iLevelBonus = 200;
            iLevelBonus = iLevelBonus + (timeManager.now_Time * 10);
            GameManager.Score = iScoreEnd + iLevelBonus;
        }
        /// <summary>
        /// Records a new best only when the final target beats the stored one, and always clears
        /// the carried-over score.
        /// </summary>
        public void setGameOverScroe()
        {
            if (iScoreEnd > GameManager.Best)
            {
                GameManager.Best = iScoreEnd;
            }
            GameManager.Score = 0;
        }
        private void startAudio(bool isStart)
        {
            if (isStart)
            {
                DOTween.Play("scoreAudio");
            }
            else
            {
                DOTween.Pause("scoreAudio");
            }
        }

    }
}
