/*
 * Forwards calls to the CanvasStageTitle singleton, which must already be assigned. Each display
 * mode has an overload taking explicit text and flags and a single-bool overload that uses this
 * component's serialized fields, so a configured component only chooses show or hide.
 */
using UnityEngine;
using UnityEngine.Events;

public class CanvasStageTitleShow : MonoBehaviour
{
    /// <summary>
    /// Read by the single-bool overloads and by showCursorStatus; changing them affects only later
    /// calls.
    /// </summary>
    public string strTitleName = string.Empty, strTitleContent = string.Empty;
    public bool bAnimation = true,bBackButton = true;

    public void showAll(bool i_bShow, string i_strTitleName, string i_strTitleContent , bool i_bAnimation, bool i_bBackButton)
    {
        CanvasStageTitle.instance.setActive(i_bShow, SceneTitleType.AllShow, i_strTitleName, i_strTitleContent, i_bAnimation, i_bBackButton);
    }
    public void showAll(bool i_bShow)
    {
        CanvasStageTitle.instance.setActive(i_bShow, SceneTitleType.AllShow, strTitleName, strTitleContent, bAnimation, bBackButton);
    }

    /// <summary>
    /// Here animation and back button default to true, while showAll and showAllExceptBackBtn
    /// require them.
    /// </summary>
    public void showSceneTitleAndHidTimeAndWeather(bool i_bShow, string i_strTitleName, string i_strTitleContent, bool i_bAnimation = true, bool i_bBackButton = true)
    {
        CanvasStageTitle.instance.setActive(i_bShow, SceneTitleType.ShowSceneTitleAndHideTimeAndWeather, i_strTitleName, i_strTitleContent, i_bAnimation, i_bBackButton);
    }
    public void showSceneTitleAndHidTimeAndWeather(bool i_bShow)
    {
        CanvasStageTitle.instance.setActive(i_bShow, SceneTitleType.ShowSceneTitleAndHideTimeAndWeather, strTitleName, strTitleContent, bAnimation, bBackButton);
    }

    /// <summary>
    /// CanvasStageTitle writes no text for this mode when showing, and restores the default title
    /// when hiding.
    /// </summary>
    public void hideSceneTitleAndShowTimeAndWeather(bool i_bShow, string i_strTitleName, string i_strTitleContent, bool i_bAnimation = true, bool i_bBackButton = true)
    {
        CanvasStageTitle.instance.setActive(i_bShow, SceneTitleType.HideSceneTitleAndShowTimeAndWeather, i_strTitleName, i_strTitleContent, i_bAnimation, i_bBackButton);
    }
    public void hideSceneTitleAndShowTimeAndWeather(bool i_bShow)
    {
        CanvasStageTitle.instance.setActive(i_bShow, SceneTitleType.HideSceneTitleAndShowTimeAndWeather, strTitleName, strTitleContent, bAnimation, bBackButton);
    }

    public void showAllExceptBackBtn(bool i_bShow, string i_strTitleName, string i_strTitleContent, bool i_bAnimation, bool i_bBackButton)
    {
        CanvasStageTitle.instance.setActive(i_bShow, SceneTitleType.AllShowExceptBackBtn, i_strTitleName, i_strTitleContent, i_bAnimation, i_bBackButton);
    }

    public void showAllExceptBackBtn(bool i_bShow)
    {
        CanvasStageTitle.instance.setActive(i_bShow, SceneTitleType.AllShowExceptBackBtn, strTitleName, strTitleContent, bAnimation, bBackButton);
    }

    public void showCursorStatus(bool i_bShow) {
        if (i_bShow)
        {
            // Shows strTitleContent in the content line or clears it; title and positions are not
            // changed.
            CanvasStageTitle.instance.showCursorStatus(strTitleContent);
        }
        else {
            CanvasStageTitle.instance.showCursorStatus(string.Empty);
        }
    }

    public void addBackClickAction(UnityAction i_unityAction)
    {
        CanvasStageTitle.instance.addBackAction(i_unityAction);
    }


    /// <summary>
    /// Animation stays at its default true, but AllHide snaps panels off-screen anyway; as a
    /// deactivation it also clears back listeners and restores the default title.
    /// </summary>
    public void hideAll()
    {
        CanvasStageTitle.instance.setActive(false, SceneTitleType.AllHide, string.Empty, string.Empty);
    }

}
