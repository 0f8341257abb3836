/*
 * Plays the level-up banner. The image fills in 0.4 s with a sound, holds for 1 s, then fades out.
 * It is then reset and asks startControl to show the start menu. Meanwhile the level label grows
 * to 2×, switches to the next level number, plays particles and shrinks back.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace LanreLio
{
	public class LevelUpAnimations : MonoBehaviour
	{
		public Text textLevel;
		public RectTransform rectTransformLevel;
		public ParticleSystem levelEffect;
		public StartControl startControl;
		Image thisImage;
		CanvasGroup thisCanvasGroup;

		void Awake ()
		{
			thisImage = GetComponent<Image> ();
			thisCanvasGroup = GetComponent<CanvasGroup> ();
			// Starting empty lets show() fill from 0.
			thisImage.fillAmount = 0f;
		}

		//DOTween.To
		public void show ()
		{
			DOTween.To (delegate() {
				return thisImage.fillAmount;
			}, delegate(float tween) {
				thisImage.fillAmount = tween;
			}, 1f, 0.4f).OnStart (delegate {
				AudioManager.playSE (19);		
			}).OnComplete (delegate {
				thisCanvasGroup.DOFade (0f, 0.4f).SetDelay (1f).OnComplete (delegate {
					// Restoring fill and alpha after the fade leaves the banner ready for the next
					// show().
					thisImage.fillAmount = 0f;
					thisCanvasGroup.alpha = 1;
					startControl.tweeningShowStartMeau(true);
				});
			});
			rectTransformLevel.DOScale (2f, 0.4f).SetEase (Ease.InOutBack).OnComplete (delegate {
				// The number changes at peak scale and displays the stored Level plus one.
				textLevel.text = (GameManager.Level + 1).ToString ();
				levelEffect.Play ();
				rectTransformLevel.DOScale (1f, 0.4f).SetDelay (0.2f).SetEase (Ease.InOutBack);
			});
		}
	}
}
