/*
 * Turns mouse presses and releases (or single touches) into swipe directions or a tap, accepting
 * them only when the press started inside a control rectangle. The rectangle is given in a
 * 1920×1080 reference layout and scaled to the real screen. One of setRectControl or
 * clearRectControl must run before reading input, because the bounds otherwise default to zero.
 */
using UnityEngine;


public class FingerAndMouseMove : MonoBehaviour
{
    public enum Direction
    {
        Up,
        Down,
        Left,
        Right,
        Enter,
        Move,
        Began,
        Pause,
        Nothing
    }

    Rect rectControl = new Rect();
    Vector2 m_screenPos = new Vector2();

    public void setRectControl(Rect rect)
    {
        rectControl = rect;
        float standbyW = 960;
        float standbyH = 540;
        float realW = Screen.width / 2f;
        float realH = Screen.height / 2f;
        float rateW = realW / standbyW;
        float rateH = realH / standbyH;

       

        // Converts a center-origin rect to screen pixels with the origin at bottom-left, using
        // half of the reference size. For example, x = -400 and width 800 give 560 to 1360; on a
        // 1280-wide screen, scaling by 0.667 makes that 373 to 907. The sign of x and y is
        // ignored.
        xMin = standbyW - Mathf.Abs(rectControl.x);
        yMin = standbyH - Mathf.Abs(rectControl.y);

        xMax = xMin + rectControl.width;
        yMax = yMin + rectControl.height;

        xMin = Mathf.Round(xMin * rateW);
        yMin = Mathf.Round(yMin * rateH);
        xMax = Mathf.Round(xMax * rateW);
        yMax = Mathf.Round(yMax * rateH);
    }
    public void clearRectControl()
    {
        rectControl = new Rect();
        // Unbounded limits, so every press passes scopeJudgment.
        xMin = yMin = float.MinValue;
        xMax = yMax = float.MaxValue;
    }
    float xMin;
    float xMax;
    float yMin;
    float yMax;


    Direction directionNow = Direction.Nothing;

    /// <summary>
    /// Must be called every frame, because GetMouseButtonDown and GetMouseButtonUp are only true on
    /// the frame the button changes.
    /// </summary>
    public Direction doUpdate_MoveBy()
    {
        return MouseInput();
    }

    private bool scopeJudgment()
    {
        // Tests the press position, not the release position.
        if (m_screenPos.x < xMin || m_screenPos.x > xMax ||
            m_screenPos.y < yMin || m_screenPos.y > yMax)
        {
            return false;
        }
        return true;
    }
    private Direction MouseInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            m_screenPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        }

        if (Input.GetMouseButtonUp(0))
        {
            if (!scopeJudgment()) return Direction.Nothing;
            Vector2 endPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            // A release at the exact press point counts as a tap (Enter); any difference, however
            // small, is treated as a swipe.
            if (m_screenPos != endPos)
            {
                return HandDirection(m_screenPos, endPos);
            }
            else
            {
                return Direction.Enter;
            }
        }
        return Direction.Nothing;
    }

    /// <summary>
    /// Single-touch version of MouseInput that also reports Began and Move phases; Ended and
    /// Canceled are treated like a release.
    /// </summary>
    private Direction MobileInput()
    {

        if (Input.touchCount > 0)
        {
            if (Input.touchCount == 1)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    m_screenPos = Input.touches[0].position;
                    directionNow = Direction.Began;
                    return directionNow;

                }

                else if (Input.touches[0].phase == TouchPhase.Moved)
                {
                    directionNow = Direction.Move;
                    return directionNow;
                }
                else if (Input.touches[0].phase == TouchPhase.Ended | Input.touches[0].phase == TouchPhase.Canceled)
                {
                    if (!scopeJudgment())
                    {
                        directionNow = Direction.Nothing;
                        return directionNow;
                    }
                    Vector2 endPos = Input.touches[0].position;

                    if (m_screenPos != endPos)
                    {
                        directionNow = HandDirection(m_screenPos, endPos);
                        return directionNow;
                    }
                    else
                    {
                        directionNow = Direction.Enter;
                        return directionNow;
                    }

                }
            }
        }

        directionNow = Direction.Nothing;
        return directionNow;
    }

    private Direction HandDirection(Vector2 StartPos, Vector2 EndPos)
    {

        Direction direction;


        // The axis with the larger travel wins, and ties go to vertical. For example, (100,100) to
        // (160,130) gives 60 > 30, so the result is Right.
        if (Mathf.Abs(StartPos.x - EndPos.x) > Mathf.Abs(StartPos.y - EndPos.y))
        {
            if (StartPos.x > EndPos.x)
            {
                direction = Direction.Left;
            }
            else
            {
                direction = Direction.Right;
            }
        }
        else
        {
            // Reads m_screenPos, which is the same value both callers pass as StartPos; screen y
            // grows upward, so a falling y means Down.
            if (m_screenPos.y > EndPos.y)
            {
                direction = Direction.Down;
            }
            else
            {
                direction = Direction.Up;
            }
        }

        return direction;
    }
}
