/*
 * Holds the inspector values for a level button: grid size and prize money.
 */
using UnityEngine;


public class ButtonLevelClick : MonoBehaviour
{
    public int rows;
    public int cols;
    public int WinnerMoney;
}
