/*
 * Sends a random keypad-style direction from 1 to 9 through evtMove on every physics step, and
 * picks a new direction every fMoveDelay seconds.
 */
using UnityEngine;

public class InputMoveAuto : MonoBehaviour
{
    float fTime;
    float fNextMoveTime;
    int iRan;
    public float fMoveDelay = 1f;
    int iMoveDir = 5;

    public EventSenderT<int> evtMove = new EventSenderT<int>();

    void Awake()
    {

    }

    void FixedUpdate()
    {
        fTime += Time.deltaTime;
        if (fTime >= fNextMoveTime)
        {
            // Advances by the delay instead of resetting from fTime, so choices stay on a fixed
            // schedule. With a delay of 1, a new choice is made on the first step at or after 0, 1
            // and 2 seconds.
            fNextMoveTime += fMoveDelay;
            // Range gives 0 to 719. Because 720 is a multiple of 9, after % 9 + 1 each value from
            // 1 to 9 comes up 80 times out of 720.
            iRan = Random.Range(0, 720);
            iRan = (iRan % 9) + 1;
            switch (iRan)
            {
                case 1:
                    iMoveDir = 1;
                    break;
                case 2:
                    iMoveDir = 2;
                    break;
                case 3:
                    iMoveDir = 3;
                    break;
                case 4:
                    iMoveDir = 4;
                    break;
                case 5:
                    iMoveDir = 5;
                    break;
                case 6:
                    iMoveDir = 6;
                    break;
                case 7:
                    iMoveDir = 7;
                    break;
                case 8:
                    iMoveDir = 8;
                    break;
                case 9:
                    iMoveDir = 9;
                    break;
                default:
                    break;
            }
        }
        move(iMoveDir);
    }

    public void move(int i_iDir)
    {
        evtMove.DoSomething(i_iDir);
    }
}
