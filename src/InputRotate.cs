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

    public void onRotate(bool i_bHorizon, float i_f)
    {
        if (i_bHorizon)
        {
            fRotationHorizonNow += i_f;
            transformThis.Rotate(Vector3.up * i_f);
        }
        else
        {
            fRotationVerticalNow += i_f;
            transformThis.Rotate(Vector3.left * i_f);
        }
    }

    public void setRotation(bool i_bHorizon, float i_f)
    {
        if (i_bHorizon)
        {
            i_f -= fRotationHorizonNow;
            onRotate(true, i_f);
        }
        else
        {
            i_f -= fRotationVerticalNow;
            onRotate(false, i_f);
        }
    }
}
