/*
 * Each public method forwards its argument to the same-named method of TutorialManager.instance,
 * except hide, which calls hideAnimation. If no TutorialManager has run Awake, instance is null
 * and every call throws NullReferenceException.
 */
using UnityEngine;

public class TutorialManagerCall : MonoBehaviour
{
    public void show(int i_iPage)
    {
        TutorialManager.instance.show(i_iPage);
    }

    public void show_Unrepeatable(int i_iPage)
    {
        TutorialManager.instance.show_Unrepeatable(i_iPage);
    }

    public void showOnlyOnePage(int i_iPage)
    {
        TutorialManager.instance.showOnlyOnePage(i_iPage);
    }

    public void showOnlyOnePage_Unrepeatable(int i_iPage)
    {
        TutorialManager.instance.showOnlyOnePage_Unrepeatable(i_iPage);
    }

    public void addPage(int i_iAdd)
    {
        TutorialManager.instance.addPage(i_iAdd);
    }

    public void setPage(int i_iPage)
    {
        TutorialManager.instance.setPage(i_iPage);
    }

    public void setOnlyOnePage(int i_iPage)
    {
        TutorialManager.instance.setOnlyOnePage(i_iPage);
    }

    public void hide()
    {
        TutorialManager.instance.hideAnimation();
    }
}
