/*
 * Rotates the transform from held keys on each physics step and keeps running totals of the
 * applied angles, in the same way as InputRotate. W and S tilt and A and D turn at 50 degrees per
 * second. Z, X and C set the horizontal turn to an absolute angle through setRotation. Only the
 * first held key in that order acts in a step.
 */
using UnityEngine;

public class MoveRotate : MonoBehaviour
{
    Transform transformThis;
    float fRotationHorizonNow;
    float fRotationVerticalNow;

    public KeyCode myKeyUp = KeyCode.W;
    public KeyCode myKeyDown = KeyCode.S;
    public KeyCode myKeyLeft = KeyCode.A;
    public KeyCode myKeyRight = KeyCode.D;
    public KeyCode myKeyZ = KeyCode.Z;
    public KeyCode myKeyX = KeyCode.X;
    public KeyCode myKeyC = KeyCode.C;
    // Use this for initialization
    void Awake()
    {
        transformThis = transform;
    }

    void Start()
    {

    }

    void FixedUpdate()
    {
        if (Input.GetKey(myKeyUp))
        {
            // Degrees per second scaled by the step, which is 1 degree per step at 0.02 s.
            onRotate(false, Time.deltaTime * 50);
        }
        else if (Input.GetKey(myKeyDown))
        {
            onRotate(false, Time.deltaTime * -50);
        }
        else if (Input.GetKey(myKeyLeft))
        {
            onRotate(true, Time.deltaTime * -50);
        }
        else if (Input.GetKey(myKeyRight))
        {
            onRotate(true, Time.deltaTime * 50);
        }
        else if (Input.GetKey(myKeyZ))
        {
            // This sets an absolute horizontal angle, not a rate. With a 0.02 s step the turn
            // jumps to -5 degrees and stays there while Z is held; C gives +5, and X returns it to
            // 0.
            setRotation(true, Time.deltaTime * -250);
        }
        else if (Input.GetKey(myKeyX))
        {
            setRotation(true, 0f);
        }
        else if (Input.GetKey(myKeyC))
        {
            setRotation(true, Time.deltaTime * 250);
        }
    }

    public void onRotate(bool i_bHorizon, float i_fAngle)
    {
        if (i_bHorizon)
        {
            fRotationHorizonNow += i_fAngle;
            transformThis.Rotate(Vector3.up * i_fAngle);
        }
        else
        {
            fRotationVerticalNow += i_fAngle;
            transformThis.Rotate(Vector3.left * i_fAngle);
        }
    }

    /// <summary>
    /// Turns by the target minus the running total: with a total of 20, a target of -5 turns by
    /// -25.
    /// </summary>
    public void setRotation(bool i_bHorizon, float i_fAngle)
    {
        if (i_bHorizon)
        {
            i_fAngle -= fRotationHorizonNow;
            onRotate(true, i_fAngle);
        }
        else
        {
            i_fAngle -= fRotationVerticalNow;
            onRotate(false, i_fAngle);
        }
    }
}
