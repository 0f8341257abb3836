/*
 * Runs the game-over screen. showGameOverDialog, or its debug twin, caches the current and best
 * scores, fills in the level and a score-dependent face and line, resets every bar and counter,
 * then shows the "gameOver" panel. showOverAnimations reveals the level, best and score rows one
 * after another. Each step starts from the previous tween's completion, and the score counters
 * pause the "scoreAudio" tweens when they end. The two cached scores are shared by scoreLines, the
 * counters and the "new" badge check.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace LanreLio
{
	public class GameOverManager: MonoBehaviour
	{
		public CardManager cardManager;
		public ScoreManager scoreManager;
		public Image imageGirl;

		[Header ("結算表情")]
		public Sprite[] spritesFace;
		public Text textLevel;
		public Text textLines;
		public Text textBest;
		public Text textScore;
		/// <summary>
		/// Set only by the two show-dialog methods, so those must run before scoreLines or the
		/// animations read these fields.
		/// </summary>
		int Nowscore;
		int bestScore;

		public Image imageLevel;
		public Image imageBest;
		public Image imageScore;
		public CanvasGroup canvasGroupLevelText;
		public CanvasGroup canvasGroupBestText;
		public CanvasGroup canvasGroupScoreText;

		public void showGameOverDialog ()
		{
			Nowscore = scoreManager.getNowScroe ();
			bestScore = scoreManager.getBestScroe ();
			// The level is shown one-based: a p_actualLevel of 0 displays "1".
			textLevel.text = (cardManager.p_actualLevel + 1).ToString ();
			textLines.text = scoreLines ();

			// Resetting before the panel appears lets showOverAnimations start from empty bars,
			// hidden labels and "0000000".
			resetShowOverAnimations ();
			DoozyUI.UIManager.ShowUiElement ("panel", "gameOver");
		}

		/// <summary>
		/// Same as showGameOverDialog, except the current score comes from the argument instead of
		/// scoreManager.
		/// </summary>
		public void debugShowGameOverDialog (int i_iScoreNow)
		{
			Nowscore = i_iScoreNow;
			bestScore = scoreManager.getBestScroe ();
			textLevel.text = (cardManager.p_actualLevel + 1).ToString ();
			textLines.text = scoreLines ();

			resetShowOverAnimations ();
			DoozyUI.UIManager.ShowUiElement ("panel", "gameOver");
		}

		/// <summary>
		/// Checks run in ascending order, so the first band that matches wins. A score of exactly
		/// 400 has its own case. For example, 1000 fails "&lt; 950" and matches "&lt; 1300", giving
		/// face 0. spritesFace needs at least eight entries, because index 7 is used.
		/// </summary>
		string scoreLines ()
		{
			string l_temp = string.Empty;
			if (Nowscore < 400) {
				imageGirl.sprite = spritesFace [4];
				l_temp = "居然放棄！？\n你的毅力真是比草履蟲還軟弱耶！";
			} else if (Nowscore == 400) {
				imageGirl.sprite = spritesFace [0];
				l_temp = "能拿到這種分數，\n如果你是笨蛋，也一定是笨蛋中的天才...";
			} else if (Nowscore < 650) {
				imageGirl.sprite = spritesFace [5];
				l_temp = "蛤～就這點程度？\n也太～誇～張～了吧。";
			} else if (Nowscore < 950) {
				imageGirl.sprite = spritesFace [4];
				l_temp = "連我的寵物都比你行...";
			} else if (Nowscore < 1300) {
				imageGirl.sprite = spritesFace [0];
				l_temp = "年輕人，太嫩啦！\n你問我幾歲？\n這可是秘．密．唷♡";
			} else if (Nowscore < 2000) {
				imageGirl.sprite = spritesFace [4];
				l_temp = "拜託稍微努力點啊～\n我都快看不下去了...";
			} else if (Nowscore < 3000) {
				imageGirl.sprite = spritesFace [1];
				l_temp = "差不多該放棄了？\n要不要換專業的來？";
			} else if (Nowscore < 5000) {
				imageGirl.sprite = spritesFace [5];
				l_temp = "你脖子上的東西，\n該不會只是裝飾吧？";
			} else if (Nowscore < 7000) {
				imageGirl.sprite = spritesFace [6];
				l_temp = "莫非你是需要鼓勵\n才能振作的類型？\n那，加油喔～";
			} else if (Nowscore < 10000) {
				imageGirl.sprite = spritesFace [3];
				l_temp = "哎呀，總算有點樣子了！\n一定是我的鼓勵起作用了吧？";
			} else if (Nowscore < 15000) {
				imageGirl.sprite = spritesFace [2];
				l_temp = "沒想到你實力還不錯耶！\n有點太小看你了呢。";
			} else if (Nowscore < 20000) {
				imageGirl.sprite = spritesFace [2];
				l_temp = "哇...你之前該不會\n都在裝傻吧！";
			} else if (Nowscore >= 20000) {
				imageGirl.sprite = spritesFace [7];
				l_temp = "哇～好厲害！\n讓姊姊抱一下吧♥";
			}
			return l_temp;
		}

		/// <summary>
		/// Counts the displayed value from 0 up to Nowscore over one second. SetUpdate(true) runs
		/// the tween on unscaled time, so it still moves while Time.timeScale is 0.
		/// </summary>
		public void doT_AddNowScore ()
		{
			int l_iScoreShown = 0;
			DOTween.To (delegate(){
				return l_iScoreShown;
			}, delegate(int tween){
				l_iScoreShown = tween;
			}, Nowscore, 1).SetUpdate (true).OnUpdate (delegate{
				// The "0000000" format pads to seven digits, so 420 shows as "0000420".
				textScore.text = l_iScoreShown.ToString ("0000000");
			}).OnComplete (delegate	() {
				// Stops the "scoreAudio" tweens that doT_AddBestScore started. The sound therefore
				// spans both counters.
				DOTween.Pause ("scoreAudio");
			});
		}

		public void doT_AddBestScore ()
		{
			int l_iScoreShown = 0;
			// Started here, but paused only when the current-score count in doT_AddNowScore
			// completes.
			DOTween.Play ("scoreAudio");
			textBest.text = l_iScoreShown.ToString ("0000000");
			DOTween.To (delegate(){
				return l_iScoreShown;
			}, delegate(int tween){
				l_iScoreShown = tween;
			}, bestScore, 1).SetUpdate (true).OnUpdate (delegate{
				textBest.text = l_iScoreShown.ToString ("0000000");
			});
		}

		public void resetShowOverAnimations ()
		{
			imageLevel.fillAmount = 0;
			imageBest.fillAmount = 0;
			imageScore.fillAmount = 0;

			canvasGroupLevelText.alpha = 0;
			canvasGroupBestText.alpha = 0;
			canvasGroupScoreText.alpha = 0;

			textScore.text = "0000000";
			textBest.text = "0000000";
		}

		/// <summary>
		/// Each row fills its bar in 0.3 s, then fades its label in 0.3 s, before the next row
		/// starts. The best-score count begins together with the score bar.
		/// </summary>
		public void showOverAnimations ()
		{
			AudioManager.playSE (22);
			DOTween.To (delegate(){
				return imageLevel.fillAmount;
			}, delegate(float tween){
				imageLevel.fillAmount = tween;
			}, 1f, 0.3f).OnComplete (delegate{
				canvasGroupLevelText.DOFade (1f, 0.3f).OnComplete (delegate {
					AudioManager.playSE (22);		
					DOTween.To (delegate(){
						return imageBest.fillAmount;
					}, delegate(float tween){
						imageBest.fillAmount = tween;
					}, 1f, 0.3f).OnComplete (delegate{
						canvasGroupBestText.DOFade (1f, 0.3f).OnComplete (delegate {
							doT_AddBestScore ();
							AudioManager.playSE (22);		
							DOTween.To (delegate(){
								return imageScore.fillAmount;
							}, delegate(float tween){
								imageScore.fillAmount = tween;
							}, 1f, 0.3f).OnComplete (delegate{
								canvasGroupScoreText.DOFade (1f, 0.3f).OnComplete (delegate {
									doT_AddNowScore ();
									// The comparison is strict, so a score equal to the best does
									// not show the "new" badge.
									if (Nowscore > bestScore) {
										DoozyUI.UIManager.ShowUiElement ("new", "gameOver");
									}
									DoozyUI.UIManager.ShowUiElement ("girl", "gameOver");
								});
							});
						});
					});
				});
			});
		}
	}
}
