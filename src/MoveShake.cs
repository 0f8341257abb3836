/*
 * Moves the transform back and forth by vec3Shake on each physics step, flipping its sign each
 * time so that every two steps cancel out.
 */
using UnityEngine;

public class MoveShake : MonoBehaviour
{
    public Vector3 vec3Shake = new Vector3(0f, 0.0001f, 0f);
    public Space space = Space.Self;

    void FixedUpdate()
    {
        transform.Translate(vec3Shake, space);
        vec3Shake = -vec3Shake;
    }
}
