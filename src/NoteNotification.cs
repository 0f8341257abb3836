/*
 * Shows a notification by setting the target icon sprite and restarting its move tween from the
 * beginning.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoteNotification : MonoBehaviour {
    [Tooltip("目標圖示")] [SerializeField] Image imageTargetIcon;

    public DOTweenMove dotweenMove;
    public void show(Sprite i_spriteTargetIcon) {
        imageTargetIcon.sprite = i_spriteTargetIcon;
        dotweenMove.Restart();
    }
}
