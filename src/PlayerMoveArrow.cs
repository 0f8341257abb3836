/*
 * Drives the player's Animator from on-screen arrow buttons: pressing one with direction 2, 4, 6
 * or 8 sets that direction and starts the walk animation, releasing stops it, and any other
 * direction value is ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerMoveArrow : MonoBehaviour
{
    public Animator animatorPlayer;

    private bool checkDirectionValid(int i_iDirection)
    {
        switch (i_iDirection)
        {
            case 2:
            case 4:
            case 6:
            case 8:
                return true;
            default:
                return false;
        }
    }

    public void onPointerDown(int i_iDirection)
    {
        if (!checkDirectionValid(i_iDirection))
            return;
        animatorPlayer.SetInteger("iDirection", i_iDirection);
        animatorPlayer.SetBool("bWalking", true);
    }

    public void onPointerUp()
    {
        animatorPlayer.SetBool("bWalking", false);
    }
}
