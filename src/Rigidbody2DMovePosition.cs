/*
 * Moves this object one fixed step per call, through Rigidbody2D.MovePosition when bRigidbodyIs2D
 * is set and Rigidbody.MovePosition otherwise. Awake caches the matching body. When a
 * MoveEventSender sits on the same object, Awake also registers onMove, so each direction event
 * moves the object once. The step is the direction times fMoveSpeed, scaled by lossyScale in
 * Space.Self and used as is in Space.World. The step is not scaled by frame time.
 */
using UnityEngine;

public class Rigidbody2DMovePosition : MonoBehaviour {

    #region === method var. ===

    private Rigidbody2D rigidbody2DThis;

    private Rigidbody rigidbodyThis;

    #endregion
    #region === editor setting var. ===

    [Header("=== Rigidbody2D_MovePosition ===")]
    public bool bRigidbodyIs2D = true;
    public Space spaceType = Space.Self;
    public float fMoveSpeed = 8f;

    #endregion

    private void Awake()
    {

        // Only the body matching bRigidbodyIs2D is fetched; the other field stays null.
        loadRigidbody();

        MoveEventSender l_moveEventSender = GetComponent<MoveEventSender>();
        if (l_moveEventSender != null) { l_moveEventSender.eventDirection.Register(onMove); }

    }

    private void loadRigidbody()
    {

        if (bRigidbodyIs2D)
        {

            rigidbody2DThis = GetComponent<Rigidbody2D>();

        }
        else
        {

            rigidbodyThis = GetComponent<Rigidbody>();

        }

    }

    #region public.

    public void onMove(MoveEventSender.Direction i_direction)
    {

        Vector2 vector2Multi = Vector2.zero;

        switch (i_direction)
        {

            case MoveEventSender.Direction.Up: { vector2Multi = Vector2.up; } break;
            case MoveEventSender.Direction.Left: { vector2Multi = Vector2.left; } break;
            case MoveEventSender.Direction.Down: { vector2Multi = Vector2.down; } break;
            case MoveEventSender.Direction.Right: { vector2Multi = Vector2.right; } break;
            default: { return; }

        }
        
        // The Vector3 cast leaves z at 0, so a 3D body moves in the XY plane.
        if (bRigidbodyIs2D) { this.onMove(vector2Multi); } else { this.onMove((Vector3)vector2Multi); }

    }

    public void onMove(Vector2 i_vectorMove)
    {

        // Fetches the body again if Awake did not find it, for example when this runs first or the
        // component was added later.
        if (bRigidbodyIs2D && rigidbody2DThis == null)
        {

            loadRigidbody();

        }

        Vector2 vector2Multi = StaticFunctionEvbetec.getVectorMultiply(i_vectorMove, fMoveSpeed);

        Vector2 vector2NewPosition;

        if (spaceType == Space.Self)
        {

            // Up with fMoveSpeed 8 and lossyScale (0.5, 0.5) gives a target 4 units above the
            // current position.
            vector2NewPosition = (Vector2)transform.position + Vector2.Scale(vector2Multi, (Vector2)transform.lossyScale);

        }
        else if (spaceType == Space.World)
        {

            vector2NewPosition = (Vector2)transform.position + vector2Multi;

        }
        else
        {

            return;

        }

        rigidbody2DThis.MovePosition(vector2NewPosition);

    }

    public void onMove(Vector3 i_vectorMove)
    {

        if ((!bRigidbodyIs2D) && rigidbodyThis == null)
        {

            loadRigidbody();

        }

        Vector3 vectorMulti = StaticFunctionEvbetec.getVectorMultiply(i_vectorMove, fMoveSpeed);

        Vector3 vectorNewPosition;

        if (spaceType == Space.Self)
        {

            vectorNewPosition = transform.position + Vector3.Scale(vectorMulti, transform.lossyScale);

        }
        else if (spaceType == Space.World)
        {

            vectorNewPosition = transform.position + vectorMulti;

        }
        else
        {

            return;

        }

        rigidbodyThis.MovePosition(vectorNewPosition);

    }

    #endregion

}
