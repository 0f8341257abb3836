/*
 * Draws the green circle over a chosen map spot: it moves to that spot's base and animates the
 * Image's fill from its current amount to 1 in 0.2 s. resetEffect sets the fill to 0 so the next
 * click draws the circle again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace LanreLio
{
    /// <summary>
    /// 地圖點擊後畫出綠圈
    /// </summary>
    public class ClickDarwImage : MonoBehaviour
    {
        //選擇的地圖的基底
        public RectTransform[] rectTransformChoose;

        private Image thisImage;
        private Vector2 vector2Temp;
        private void Awake()
        {
            thisImage = GetComponent<Image>();
        }
        //展現效果
        public void clickEffect(int index)
        {
            AudioManager.playSE(2);
            // index must be a valid slot in rectTransformChoose.
            vector2Temp = rectTransformChoose[index].localPosition;
            transform.localPosition = vector2Temp;
            DOTween.To(() => thisImage.fillAmount, (float tween) => { thisImage.fillAmount = tween; }, 1, 0.2f).SetEase(Ease.InSine);
        }
        public void resetEffect()
        {
            thisImage.fillAmount = 0;
        }
    }
}
