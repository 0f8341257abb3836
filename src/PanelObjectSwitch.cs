/*
 * Hides a set of objects while objPanel is active and restores them afterwards. Each FixedUpdate
 * compares objPanel's state with the last one seen. On activation it records every object's
 * current state and deactivates it; on deactivation it reapplies the recorded states. Start
 * records both, so no change is seen on the first tick.
 */
using UnityEngine;

public class PanelObjectSwitch : MonoBehaviour
{
    public GameObject objPanel;
    public GameObject[] objShowAr;

    public bool bState;
    private bool[] bSwitchAr;
    
    void Start()
    {
        bState = objPanel.activeInHierarchy;
        bSwitchAr = new bool[objShowAr.Length];

        for (int inx = 0; inx < bSwitchAr.Length; inx++)
        {
            bSwitchAr[inx] = objShowAr[inx].activeInHierarchy;
        }
    }

    void FixedUpdate()
    {
        if (bState != objPanel.activeInHierarchy)
        {
            bState = objPanel.activeInHierarchy;

            int inx = 0;
            if (bState == false)
            {
                for (; inx < objShowAr.Length; inx++)
                {
                    objShowAr[inx].SetActive(bSwitchAr[inx]);
                }
            }
            else
            {
                for (; inx < objShowAr.Length; inx++)
                {
                    bSwitchAr[inx] = objShowAr[inx].activeInHierarchy;
                    objShowAr[inx].SetActive(false);
                }
            }
        }
    }
}
