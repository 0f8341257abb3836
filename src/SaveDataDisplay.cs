/*
 * Holds the text fields for one save slot plus a mask image that hides or reveals the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveDataDisplay : MonoBehaviour
{
    public Text textSceneName;
    public Text textGameDate;
    public Text textSaveDate;
    public Text textMoney;
    public Text textNumbering;

    public Image imageMask;

    public void maskActive(bool i_bActive)
    {
        imageMask.enabled = i_bActive;
    }
}
