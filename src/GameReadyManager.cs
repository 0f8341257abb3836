/*
 * Shows the Ready and Go elements of the Game category through DoozyUI.
 */
using UnityEngine;
using DoozyUI;

public class GameReadyManager : MonoBehaviour
{
    public void showReady()
    {
        UIManager.ShowUiElement("ShowReady", "Game");
    }

    public void showGo()
    {
        UIManager.ShowUiElement("ShowGo", "Game");
    }
}
