/*
 * Smoothly moves this object toward a target object plus a 2D offset on each physics step, keeping
 * its own z. The target is either gobjTarget or, with bFollowMouse on, gobjMousePosition placed at
 * the mouse's screen pixel position. World mode follows the target's world position. The other
 * mode follows local positions shifted by half the screen size.
 */
using UnityEngine;

public class MoveFollow : MonoBehaviour
{
    public bool bWorldPosition = true;
    public Vector2 vec2AddPosition = Vector2.zero;
    public bool bFollowMouse;
    public GameObject gobjMousePosition;
    private Transform transformMousePosition;
    public GameObject gobjTarget;
    private Transform transformThis;
    Vector3 vec3TargetPosition = Vector3.zero;
    Vector3 vec3SpeedNow;
    public float fMoveSpeed = 100f;

    void Awake()
    {
        transformThis = transform;
        if (gobjMousePosition != null)
            transformMousePosition = gobjMousePosition.transform;
    }

    void Start()
    {
        
    }

    void FixedUpdate()
    {
        if (bFollowMouse)
        {
            // Overwrites gobjTarget on every step while this is on. gobjMousePosition must be set
            // before Awake so that its transform gets cached.
            gobjTarget = gobjMousePosition;
            transformMousePosition.position = Input.mousePosition;
        }

        if (gobjTarget != null)
        {
            Vector3 vec3Position = Vector3.zero;
            if (bWorldPosition)
            {
                vec3Position = gobjTarget.transform.position;

                vec3TargetPosition.x = vec3Position.x + vec2AddPosition.x;
                vec3TargetPosition.y = vec3Position.y + vec2AddPosition.y;
                vec3TargetPosition.z = transformThis.position.z;

                // A smooth time of 0.01 s nearly snaps to the target, so fMoveSpeed, the maximum
                // speed, sets how fast the object actually moves.
                transformThis.position = 
                    Vector3.SmoothDamp(transformThis.position, vec3TargetPosition, ref vec3SpeedNow, 0.01f, fMoveSpeed);
            }
            else
            {
                vec3Position = gobjTarget.transform.localPosition;

                // Moves the origin from the screen's bottom-left corner to its centre. On a
                // 1920x1080 screen, a target at (960, 540) gives (0, 0) before the offset is
                // added.
                vec3TargetPosition.x = vec3Position.x + vec2AddPosition.x - Screen.width * 0.5f;
                vec3TargetPosition.y = vec3Position.y + vec2AddPosition.y - Screen.height * 0.5f;
                vec3TargetPosition.z = transformThis.localPosition.z;

                transformThis.localPosition = 
                    Vector3.SmoothDamp(transformThis.localPosition, vec3TargetPosition, ref vec3SpeedNow, 0.01f, fMoveSpeed);
            }
        }
    }

    /// <summary>
    /// Stores 1.1 times the given speed, so 100 becomes 110.
    /// </summary>
    public void setMoveSpeed(float i_fMoveSpeed)
    {
        fMoveSpeed = i_fMoveSpeed * 1.1f;
    }
}
