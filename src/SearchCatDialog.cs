/*
 * Shows a search dialog whose item images appear only when the player has the TGSSearchCat flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class SearchCatDialog : MonoBehaviour
{
    /// <summary>
    /// Keeps the first instance; later ones leave it unchanged but still hide their own items.
    /// </summary>
    public static SearchCatDialog instance;
    public DialogMoveAnimation searchDialogAnimation;

    public Image[] imageItems;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Every instance starts with all item images hidden.
        hideItems();
    }

    private void hideItems()
    {
        foreach (var item in imageItems)
        {
            item.ToHideColor();
        }
    }
    private void showItems()
    {
        foreach (var item in imageItems)
        {
            item.ToShowColor();
        }
    }

    private void hideAction()
    {
        setActive(false);
    }

    public void setActive(bool i_bActive)
    {
        if (i_bActive)
        {
            // The flag key is the enum value's integer, written as a string.
            if (SettingsOverScenes.instance.PlayerFlagDictionary.ContainsKey(((int)FungusManager.FlowchartsSpecialId.TGSSearchCat).ToString()))
            {
                showItems();
            }
            else
            {
                hideItems();
            }
            // Passes hideAction, which closes the dialog through setActive(false).
            searchDialogAnimation.setActive(true, hideAction);
        }
        else
        {
            searchDialogAnimation.setActive(false);
        }
    }
}
