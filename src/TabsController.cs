/*
 * Shows one panel of a tab group by moving it to the local origin and moving every other panel to
 * a shared hide position; panels are moved, not deactivated. Awake takes the hide position from
 * StaticFunctionEvbetec.s_positionHide and shows the panel of the first toggle that is on;
 * toggles and rectTransformPanels are matched by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabsController : MonoBehaviour
{
    public RectTransform[] rectTransformPanels;
    public Toggle[] toggles;

    Vector3 vectorHidePanel;

    int panelIndex = 0;


    private void Awake()
    {
        vectorHidePanel = StaticFunctionEvbetec.s_positionHide;

        tabsPanelInit();
    }


    private void tabsPanelInit()
    {
        // If no toggle is on, no panel is moved and all panels keep their editor positions.
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].isOn)
            {
                panelIndex = i;
                showPanel();
                break;
            }
        }
    }

    private void showPanel()
    {
        for (int i = 0; i < rectTransformPanels.Length; i++)
        {
            if (panelIndex == i)
            {
                rectTransformPanels[i].localPosition = Vector3.zero;
            }
            else
            {
                rectTransformPanels[i].localPosition = vectorHidePanel;
            }
        }
    }

    /// <summary>
    /// An index outside the panel array matches no panel, so every panel goes to the hide position,
    /// for example index 5 with three panels.
    /// </summary>
    public void setActive(int i_panelIndex)
    {
        panelIndex = i_panelIndex;
        showPanel();
    }
}
