/*
 * Steers an InputMove4Ways toward a target by setting its facing on each physics step to the axis
 * along which the target is farther away. It calls onFace directly, so InputMove4Ways's bSnake
 * turn rule and its player-control ban do not apply.
 */
using UnityEngine;

public class MoveToTarget4Ways : MonoBehaviour
{
    public InputMove4Ways inputMove4Ways;
    public Transform transformTarget;
    Vector3 vec3DistanceToTarget = Vector3.zero;

    void FixedUpdate()
    {
        if (transformTarget == null)
        {
            return;
        }
        // Only x and y decide the facing; z is ignored.
        vec3DistanceToTarget = transformTarget.position - transform.position;
        if (vec3DistanceToTarget.x > 0f)
        {
            if (vec3DistanceToTarget.y > 0f)
            {
                // Horizontal wins only when it is strictly larger: (5, 2) faces 6, and a tie such
                // as (3, 3) faces 8.
                if (vec3DistanceToTarget.x > vec3DistanceToTarget.y)
                {
                    inputMove4Ways.onFace(6);
                }
                else
                {
                    inputMove4Ways.onFace(8);
                }
            }
            else if (vec3DistanceToTarget.y < 0f)
            {
                // Compares against the size of y: (5, -2) faces 6, and (2, -5) faces 2.
                if (vec3DistanceToTarget.x > -vec3DistanceToTarget.y)
                {
                    inputMove4Ways.onFace(6);
                }
                else
                {
                    inputMove4Ways.onFace(2);
                }
            }
            else
            {
                inputMove4Ways.onFace(6);
            }
        }
        else if (vec3DistanceToTarget.x < 0f)
        {
            if (vec3DistanceToTarget.y > 0f)
            {
                if (-vec3DistanceToTarget.x > vec3DistanceToTarget.y)
                {
                    inputMove4Ways.onFace(4);
                }
                else
                {
                    inputMove4Ways.onFace(8);
                }
            }
            else if (vec3DistanceToTarget.y < 0f)
            {
                if (-vec3DistanceToTarget.x > -vec3DistanceToTarget.y)
                {
                    inputMove4Ways.onFace(4);
                }
                else
                {
                    inputMove4Ways.onFace(2);
                }
            }
            else
            {
                inputMove4Ways.onFace(4);
            }
        }
        else
        {
            // With equal x, the object faces straight up or down. At the target's exact position
            // no call is made, and the previous facing stays.
            if (vec3DistanceToTarget.y > 0f)
            {
                inputMove4Ways.onFace(8);
            }
            else if (vec3DistanceToTarget.y < 0f)
            {
                inputMove4Ways.onFace(2);
            }
        }
    }
}
