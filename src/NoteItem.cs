/*
 * Shows one note slot whose look follows a NoteManager.NoteState. The NoteStateNow setter decides
 * whether the icon is hidden or greyed, and which state-light sprite is shown. setData applies the
 * state and then swaps in the target icon sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoteItem : MonoBehaviour
{
    [Tooltip("開關，要能讓父物件存取")]
    public Toggle toggleThis;

    [Tooltip("目標圖示")]
    [SerializeField]
    private Image imageTargetIcon;

    [Tooltip("外框")]
    [SerializeField]
    private Image imageFrame;
    [Tooltip("灰階材質")]
    [SerializeField]
    private Material materialGray;
    [Tooltip("狀態燈")]
    [SerializeField]
    private Image imageStateLight;
    [SerializeField]
    private Sprite[] spriteStateLightAr = new Sprite[2];

    [Tooltip("灰階時顏色要變深")]
    static Color s_colorGray = new Color(128 / 255f, 128 / 255f, 128 / 255f);
    [Tooltip("隱藏時顏色要變透明")]
    static Color s_colorAlpha = new Color(0, 0, 0, 0);

    NoteManager.NoteState noteStateNow = NoteManager.NoteState.Null;

    public NoteManager.NoteState NoteStateNow
    {
        set
        {
            noteStateNow = value;

            bool bHide;
            bool bGray;
            switch (noteStateNow)
            {
                case NoteManager.NoteState.Null:
                    bHide = true;
                    bGray = false;
                    // Null and Normal make the light fully transparent but keep whatever sprite it
                    // had.
                    imageStateLight.color = s_colorAlpha;
                    break;
                case NoteManager.NoteState.Normal:
                    bHide = false;
                    bGray = false;
                    imageStateLight.color = s_colorAlpha;
                    break;
                case NoteManager.NoteState.Done:
                    bHide = false;
                    bGray = true;
                    imageStateLight.color = Color.white;
                    imageStateLight.sprite = spriteStateLightAr[0];
                    break;
                case NoteManager.NoteState.Miss:
                    bHide = false;
                    bGray = true;
                    imageStateLight.color = Color.white;
                    imageStateLight.sprite = spriteStateLightAr[1];
                    break;
                default:
                    // An unlisted state is still stored, but the visuals stay as they were.
                    return;
            }

            if (bHide)
            {
                // Hiding scales the icon to zero instead of disabling it. It also stops the frame
                // from taking pointer raycasts, so an empty slot can't be clicked.
                imageTargetIcon.transform.localScale = Vector3.zero;
                imageFrame.raycastTarget = false;
            }
            else
            {
                imageTargetIcon.transform.localScale = Vector3.one;
                imageFrame.raycastTarget = true;
            }

            if (bGray)
            {
                imageTargetIcon.material = materialGray;
                imageTargetIcon.color = s_colorGray;
                imageFrame.material = materialGray;
                imageFrame.color = s_colorGray;
            }
            else
            {
                // A null material returns each Image to its default material, and white removes
                // the grey tint.
                imageTargetIcon.material = null;
                imageTargetIcon.color = Color.white;
                imageFrame.material = null;
                imageFrame.color = Color.white;
            }
        }

        get
        {
            return noteStateNow;
        }
    }

    public void setData(NoteManager.NoteState i_noteState, Sprite i_spriteTarget)
    {
        NoteStateNow = i_noteState;
        imageTargetIcon.sprite = i_spriteTarget;
    }
}
