/*
 * Shows or hides a full-size clickable backdrop by moving it between the local origin and
 * StaticFunctionEvbetec.s_positionHide, and holds at most one one-shot click action on its Button.
 * doAwake caches the RectTransform and Button and parks the object at the hide position. Hiding
 * also drops any pending click action.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class BackgroundAnimation : MonoBehaviour
{
    private RectTransform rectThis;

    private Button buttonThis;

    private bool bAwake;

    private bool bActive;

    private UnityAction unityActionThis;

    private void Awake()
    {
        doAwake();
    }

    private void init_Component()
    {
        rectThis = GetComponent<RectTransform>();
        buttonThis = GetComponent<Button>();
    }

    private void init_Parameter()
    {

    }

    private void init_Hide()
    {
        rectThis.localPosition = StaticFunctionEvbetec.s_positionHide;
    }

    private void init_tweneer()
    {
    }

    private void startThis()
    {

    }

    private void playThis()
    {

    }

    private void completeThis()
    {

    }

    private void stepCompleteThis()
    {

    }

    public void doAwake()
    {
        if (bAwake) { return; }
        init_Component();
        init_Parameter();
        init_Hide();
        init_tweneer();

        bAwake = true;
    }

    public void setActive(bool i_bActive)
    {
        bActive = i_bActive;
        if (bActive)
        {
            rectThis.localPosition = Vector3.zero;
        }
        else
        {
            rectThis.localPosition = StaticFunctionEvbetec.s_positionHide;
            removeEventClick();
        }
    }

    public void addEventClick(UnityAction i_UnityAction)
    {
        // Clears any previous action first, so only the latest action stays registered.
        removeEventClick();
        unityActionThis = i_UnityAction;
        buttonThis.onClick.AddListener(i_UnityAction);
        // Registered after the caller's action so that a click runs it once and then unhooks both
        // listeners.
        buttonThis.onClick.AddListener(removeEventClick);
    }

    public void removeEventClick()
    {
        // Returns early when nothing was added, so calling it repeatedly or before addEventClick
        // does nothing.
        if (unityActionThis == null) { return; }
        buttonThis.onClick.RemoveListener(unityActionThis);
        buttonThis.onClick.RemoveListener(removeEventClick);
        unityActionThis = null;
    }
}
