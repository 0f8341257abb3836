/*
 * Lays out the card buttons for a level. It sizes the grid from the column and row counts, enables
 * that many card objects, and lets GridLayoutGroup place them for one frame before switching the
 * layout off. It also plays the card effects: a bat flying onto a card, a shake of the whole grid,
 * and the fade out and in between levels. The fade-out hands control on through
 * tweenCallbackLevelHideEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

namespace LanreLio
{

	public class GridGroupCardBtn : MonoBehaviour
	{
		public GameObject[] gameObjectsCardBtn;
		public GameObject gameObjectBat;
		public GameOverManager gameOverManager;
		public TweenCallback tweenCallbackLevelHideEnd;
		public BatFly batFly;
		GridLayoutGroup thisGridLayoutGroup;
		RectTransform thisRectTransform;
		CanvasGroup thiscanvasGroup;
		Vector2[] vector2local;
		float cardSize_x;
		float cardSize_y;
		float spacing_x;
		float spacing_y;
		WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame ();

		/// <summary>
		/// Caches the components the other methods use, so it must be called before
		/// init_GridGroupCardBtn or any tween method.
		/// </summary>
		public void doAwake ()
		{
			thisGridLayoutGroup = GetComponent<GridLayoutGroup> ();
			thisRectTransform = GetComponent<RectTransform> ();
			thiscanvasGroup = GetComponent<CanvasGroup> ();
		}

		public void init_GridGroupCardBtn (Vector2Int levelGrid)
		{
			thisGridLayoutGroup.enabled = true;
			autoGridSize (levelGrid.x, levelGrid.y);
			// One card per cell. For example, a 4×3 level enables the first 12 cards.
			objectCardSetActive (levelGrid.x * levelGrid.y);
			// The layout stays on only until the end of this frame, so the cards are placed once
			// and afterwards keep whatever positions they are given.
			StartCoroutine (waitAndDisableLayout ());
		}

		IEnumerator waitAndDisableLayout ()
		{
			yield return waitForEndOfFrame;
			thisGridLayoutGroup.enabled = false;
		}

		/// <summary>
		/// Each size is count × cell plus count × spacing. For example, 4 columns, a 100-unit cell
		/// and 10 spacing give a width of 440.
		/// </summary>
		void autoGridSize (int x, int y)
		{
			cardSize_x = x * thisGridLayoutGroup.cellSize.x;
			cardSize_y = y * thisGridLayoutGroup.cellSize.y;
			spacing_x = x * thisGridLayoutGroup.spacing.x;
			spacing_y = y * thisGridLayoutGroup.spacing.y;
			thisRectTransform.sizeDelta = new Vector2 (cardSize_x + spacing_x, cardSize_y + spacing_y);
		}

		void objectCardSetActive (int cardCount)
		{
			// Switching card 0 off and then on makes it pass through disable and enable, even if
			// it was already active.
			gameObjectsCardBtn [0].SetActive (false);
			gameObjectsCardBtn [0].SetActive (true);
			// A cardCount larger than the array enables every card; it causes no error.
			for (int i = 0; i < gameObjectsCardBtn.Length; i++) {
				if (i < cardCount) {
					gameObjectsCardBtn [i].SetActive (true);
				} else {
					gameObjectsCardBtn [i].SetActive (false);
				}
			}
		}

		//效果
		public void doTweenBat (Vector2 vector2Card, CanvasGroup card)
		{
			// A zero-length move delayed 0.4 s: when it starts, the card is hidden and the bat
			// appears. The bat then jumps to the card's position.
			gameObjectBat.transform.DOLocalMove (vector2Card, 0).SetDelay (0.4f).OnStart (delegate {				
				card.alpha = 0;
				gameObjectBat.SetActive (true);
			}).OnComplete (delegate {
				gameObjectBat.transform.DOShakeRotation (0.5f, 90f, 10, 90, true).OnComplete (delegate {
					// After growing to 3×, batShow gets the bat's position and the card while the
					// bat shrinks. The scale is then reset to 1 and the bat hidden, so the next
					// use starts at normal size.
					gameObjectBat.transform.DOScale (3f, 0.3f).SetEase (Ease.InOutBack).OnComplete (delegate {
						gameObjectBat.transform.DOScale (0, 0.2f).SetEase (Ease.InOutBack).OnComplete (delegate {
							gameObjectBat.transform.DOScale (1, 0f);
							gameObjectBat.SetActive (false);
						});
						batFly.batShow (gameObjectBat.transform.localPosition, card);
					});
				});		
			});
		}

		public void doTweenShakeAllCard ()
		{		
			transform.DOShakePosition (0.5f, 30f, 10, 90).SetEase (Ease.InSine);
		}

		public void doTweenNextLevelHide ()
		{
			thiscanvasGroup.DOFade (0, 0.5f).SetEase (Ease.InSine).OnComplete (tweenCallbackLevelHideEnd);
		}

		public void doTweenNextLevelShow ()
		{
			// The 0.5 s delay holds the grid hidden for a moment before the 0.5 s fade-in.
			thiscanvasGroup.DOFade (1, 0.5f).SetEase (Ease.InSine).SetDelay (0.5f);
		}
	}
}
