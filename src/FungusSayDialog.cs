/*
 * Switches the say dialog's continue image between two sprites depending on whether the line has
 * finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class FungusSayDialog : MonoBehaviour
{
    public Image SayDialogContinue;
    /// <summary>
    /// Needs at least two sprites: index 1 when the line has ended, index 0 while it is still
    /// running.
    /// </summary>
    public Sprite[] spriteContinueAr;

    //SayDialogContinue
    //Stop Say Complete is spriteContinueAr[1]
    public void changeSayDialogContinueSprite(bool i_bIsSayEnd)
    {
        if (i_bIsSayEnd)
        {
            SayDialogContinue.sprite = spriteContinueAr[1];
        }
        else
        {
            SayDialogContinue.sprite = spriteContinueAr[0];
        }
    }
}
