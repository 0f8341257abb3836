/*
 * Fungus command that drives the TutorialManager singleton. Each TutorialShowType maps to one
 * manager call with iPage, except hide, which plays the hide animation and ignores the page. The
 * block continues right after the call, and the summary shows the mode plus, for every mode but
 * hide, the page.
 */
using UnityEngine;
using Fungus;

[CommandInfo("Evbetec",                        
             "Tutorial", 
             "遊戲說明控制")]
[AddComponentMenu("Tutorial")]

/// <summary>
/// 遊戲說明控制
/// </summary>
public class TutorialCommand : Command
{
    /// <summary>
    /// Show modes sit in the 10s and 20s, with each _Unrepeatable form one above its plain form,
    /// and page edits sit in the 110s; Unity saves these numbers, so renumbering changes existing
    /// commands.
    /// </summary>
    public enum TutorialShowType
    {
        show = 10,                      
        show_Unrepeatable = 11,
        showOnlyOnePage = 20,                   
        showOnlyOnePage_Unrepeatable = 21,
        hide = 100,
        addPage = 110,
        setPage = 111,
        setOnlyOnePage = 112
    }

    /// <summary>
    /// Passed unchanged to every call except hide; no range is checked here, so the accepted range
    /// is whatever TutorialManager allows.
    /// </summary>
    [Tooltip("頁數")]
    public int iPage;
    [Tooltip("顯示模式")]
    public TutorialShowType tutorialShowType = TutorialShowType.show;

    public override void OnEnter()
    {

        switch (tutorialShowType)
        {
            case (TutorialShowType.show):
                TutorialManager.instance.show(iPage);
                break;
            case (TutorialShowType.show_Unrepeatable):
                TutorialManager.instance.show_Unrepeatable(iPage);
                break;
            case (TutorialShowType.showOnlyOnePage):
                TutorialManager.instance.showOnlyOnePage(iPage);
                break;
            case (TutorialShowType.showOnlyOnePage_Unrepeatable):
                TutorialManager.instance.showOnlyOnePage_Unrepeatable(iPage);
                break;
            case (TutorialShowType.addPage):
                TutorialManager.instance.addPage(iPage);
                break;
            case (TutorialShowType.setPage):
                TutorialManager.instance.setPage(iPage);
                break;
            case (TutorialShowType.setOnlyOnePage):
                TutorialManager.instance.setOnlyOnePage(iPage);
                break;
            case (TutorialShowType.hide):
                // hide is the only mode that leaves iPage unused.
                TutorialManager.instance.hideAnimation();
                break;
            // An unlisted value skips the manager but still continues the block.
            default:
                break;
        }

        Continue();
    }

    public override Color GetButtonColor()
    {
        return new Color32(79, 216, 255, 255);
    }

    public override string GetSummary()
    {
        string strReturn = string.Empty;

        switch (tutorialShowType)
        {
            case (TutorialShowType.show):
            case (TutorialShowType.show_Unrepeatable):
            case (TutorialShowType.showOnlyOnePage):
            case (TutorialShowType.showOnlyOnePage_Unrepeatable):
            case (TutorialShowType.addPage):
            case (TutorialShowType.setPage):
            case (TutorialShowType.setOnlyOnePage):
                // e.g. setPage with 3 gives "setPage page：3".
                strReturn = string.Format("{0} page：{1}", tutorialShowType.ToString(), iPage);
                break;
            case (TutorialShowType.hide):
                strReturn = string.Format("{0}", tutorialShowType.ToString());
                break;
            default:
                strReturn = string.Empty;
                break;
        }

        return strReturn;
    }
}
