/*
 * Shows member account text in an animated dialog that hides itself after a delay, and forwards
 * message dialogs to CommonDialogAction.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class MemberAnimationManager : MonoBehaviour
{
    public BackgroundAnimation LoadingAnimation;
    public MemberDataDisplay memberDataDisplay;
    public DialogMoveAnimation memberDataAnimation;

    /// <summary>
    /// The wait runs on this component, so disabling it stops the automatic hide.
    /// </summary>
    IEnumerator memberDialogAutoHide(float i_autoHide)
    {
        yield return new WaitForSeconds(i_autoHide);
        memberDataAnimation.setActive(false);
    }

    public void memberDataDialogActive(string i_Title, string i_AccountContent, float i_autoHide)
    {
        memberDataDisplay.setDisplay(i_Title, i_AccountContent);
        memberDataAnimation.setActive(true);
        // Zero or negative delays become 0.2 seconds, so the dialog always hides.
        if (i_autoHide <= 0)
        {
            i_autoHide = 0.2f;
        }
        StartCoroutine(memberDialogAutoHide(i_autoHide));
    }

    /// <summary>
    /// Adds the buttons and callbacks before showing, so the dialog opens with them in place.
    /// </summary>
    public void messageDialog(string i_Title, string Content, UnityAction i_Complete = null, UnityAction i_Close = null)
    {
        CommonDialogAction.instance.addButtonAction(i_Title, Content, i_Complete, i_Close);
        CommonDialogAction.instance.show();
    }

}
