/*
 * Shows the chosen inventory item in the description panel. It copies the item's asset name, icon,
 * title and description from an ItemDisplay.
 */
using UnityEngine;
using UnityEngine.UI;

public class DescriptionPanelDisplay : MonoBehaviour
{
    public Image imageIcon;
    public Text textTitle, textDescription;

    [HideInInspector] public string strAssetName;
    public void setDisplay(ItemDisplay i_itemDisplay)
    {
        strAssetName = i_itemDisplay.strAssetName;
        imageIcon.sprite = i_itemDisplay.spriteIcon;
        textTitle.text = i_itemDisplay.strItemName;
        textDescription.text = i_itemDisplay.strDescription;

    }
}
