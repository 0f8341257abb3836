/*
 * Rotates the transform about its up or left axis and keeps running totals of the angles applied,
 * so setRotation can turn a target angle into a relative turn.
 */
using UnityEngine;

public class InputRotate : MonoBehaviour
{

    Transform transformThis;
    float fRotationHorizonNow;
    float fRotationVerticalNow;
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
    /// Subtracts the running total first: if 30 degrees of horizontal turn has been applied,
    /// setRotation(true, 90) turns 60 more. Rotations made outside this class are not counted in
    /// the totals.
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
