/*
 * Collects long-press events from repeat-press buttons, turns their direction names into Direction
 * values and republishes them through eventDirection.
 */
using UnityEngine;

public class MoveEventSender : MonoBehaviour
{
    public enum Direction { 
        Error = -1,
        None = 5, 
        Down = 2, 
        Left = 4, 
        Right = 6, 
        Up = 8,
    }

    public RepeatPressEventTrigger[] repeatMoveArrowAr;

    public EventSenderT<Direction> eventDirection = new EventSenderT<Direction>();

    private void Awake()
    {
        doAwake();
    }

    /// <summary>
    /// Each call adds onMove to the long-press event of every trigger in the array.
    /// </summary>
    public void doAwake()
    {
        for (int i = 0; i < repeatMoveArrowAr.Length; i++)
        {
            repeatMoveArrowAr[i].eventLongPress.Register(onMove);
        }
    }

    /// <summary>
    /// Error is passed as the fallback to the conversion, and the overload below drops Error. A
    /// name that is not a Direction member therefore sends nothing.
    /// </summary>
    public void onMove(string i_strDirection)
    {
        Direction direction = StaticFunctionEvbetec.convertStringToEnum(Direction.Error, i_strDirection);
        onMove(direction);
    }

    public void onMove(Direction i_direction)
    {
        if (i_direction == Direction.Error)
        {
            return;
        }
        eventDirection.DoSomething(i_direction);
    }
}
