/*
 * Plays the bat sequence when a bomb card is turned: the bat appears over the card, flies to a
 * fixed top-left corner while growing sixfold, then fades out. After that it makes the given card
 * visible again and opens the game-over dialog. doAwake must run before batShow, because batShow
 * uses the cached components.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DoozyUI;

namespace LanreLio
{
    public class BatFly:MonoBehaviour
    {
        private Animator thisAnimator;
        private CanvasGroup thisCanvasGroup;
        private RectTransform thisRectTransform;
        public GameOverManager gameOverManager;

        public void doAwake()
        {
            thisAnimator = GetComponent<Animator>();
            thisCanvasGroup = GetComponent<CanvasGroup>();
            thisRectTransform = GetComponent<RectTransform>();
        }
        public void batShow(Vector2 vector2Start,CanvasGroup card)
        {
            AudioManager.playSE(6, 1);
            thisAnimator.enabled = true;
            // The caller supplies the bomb card's local position, so the bat starts on top of the
            // card.
            transform.localPosition = vector2Start;
            thisCanvasGroup.alpha = 1;
            UIManager.HideUiElement("globalMask", "dialog");
            UIManager.ShowUiElement("bg", "gameOver");
            transform.DOLocalMove(new Vector3(-660, 344, 0), 2).SetEase(Ease.InOutBack);
            transform.DOScale(6, 2).SetEase(Ease.InOutBack).OnComplete(delegate
            {
                // The fade only starts after the 2-second move and scale, so the dialog opens
                // after the whole flight. The scale is reset so the next batShow starts from size
                // 1 again.
                thisCanvasGroup.DOFade(0, 0.6f).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    card.alpha = 1;
                    thisAnimator.enabled = false;
                    thisRectTransform.localScale = Vector2.one;
                    gameOverManager.showGameOverDialog();
                });
            });
        }
    }
}
