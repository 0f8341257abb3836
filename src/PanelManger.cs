/*
 * Drives the shared confirmation dialog: sets its text and the single callback for each of its Yes
 * and No buttons. The setters return this so they can be chained.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DoozyUI;

public class PanelManger : MonoBehaviour
{
    private static PanelManger instance;
    public Text ContentText;
    public UIButton buttonYes;
    public UIButton buttonNo;
    public RectTransform rectTransformBg;

    public PanelManger doAction_CreateYes(UnityAction action_Yes)
    {
        // Earlier listeners are removed first, so only the most recent action runs.
        buttonYes.OnClick.RemoveAllListeners();

        buttonYes.OnClick.AddListener(action_Yes);
        return this;
    }

    public PanelManger doAction_CreateNo(UnityAction action_No)
    {
        buttonNo.OnClick.RemoveAllListeners();
        buttonNo.OnClick.AddListener(action_No);
        return this;
    }


    public PanelManger setMessage(string message)
    {
        ContentText.text = message;
        return this;
    }

    public void removeAction()
    {
        // Clears only the Yes button; the No callback stays.
        buttonYes.OnClick.RemoveAllListeners();
    }

    public static PanelManger Instance()
    {
        // Unity's null check is also true for a destroyed object, so a stale reference triggers a
        // new search; the result is null if no PanelManger exists in the scene.
        if (!instance)
        {
            instance = FindObjectOfType(typeof(PanelManger)) as PanelManger;
        }

        return instance;
    }
}
