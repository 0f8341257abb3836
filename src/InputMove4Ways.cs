/*
 * Turns single key presses into a facing code and moves the transform along that axis at a
 * constant speed every physics step. The codes are the same keypad digits as
 * InputManager.Direction: 2, 4, 6 and 8, with 5 meaning stopped. Update only reads key presses and
 * writes iFace, and FixedUpdate only reads iFace and translates. Any caller of onFace, such as
 * MoveToTarget4Ways, therefore steers the object exactly as the keys do.
 */
using UnityEngine;

public class InputMove4Ways : MonoBehaviour
{
    Transform transformThis;

    public KeyCode keyUp0 = KeyCode.UpArrow;
    public KeyCode keyDown0 = KeyCode.DownArrow;
    public KeyCode keyLeft0 = KeyCode.LeftArrow;
    public KeyCode keyRight0 = KeyCode.RightArrow;
    public KeyCode keyUp1 = KeyCode.W;
    public KeyCode keyDown1 = KeyCode.S;
    public KeyCode keyLeft1 = KeyCode.A;
    public KeyCode keyRight1 = KeyCode.D;
    /// <summary>
    /// Units per second. Inside FixedUpdate, Time.deltaTime is the fixed step, so at the default
    /// 0.02 s step a speed of 200 moves 4 units per step.
    /// </summary>
    public float fSpeed = 200f;
    public Space space = Space.Self;

    public int iFace = 5;
    public bool bMove = true;
    /// <summary>
    /// With bSnake the object can only turn sideways, never reverse. Up or down is accepted only
    /// while facing 4, 5 or 6, and left or right only while facing 2, 5 or 8; facing 6, a left
    /// press is ignored.
    /// </summary>
    public bool bSnake = true;

    /// <summary>
    /// Starts true, so the keys do nothing until it is cleared. onFace still works while this is
    /// set.
    /// </summary>
    public bool bBanPlayerControl = true;

    void Awake()
    {
        transformThis = transform;
    }

    void Update()
    {
        if (Time.timeScale <= 0f)
        {
            return;
        }

        if (bBanPlayerControl)
        {
            return;
        }

        // Only the press frame counts. When several keys go down together, the first match in the
        // order up, down, left, right wins.
        if (Input.GetKeyDown(keyUp0) || Input.GetKeyDown(keyUp1))
        {
            if (bSnake)
            {
                switch (iFace)
                {
                    case 4:
                    case 5:
                    case 6:
                        onFace(8);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                onFace(8);
            }
        }
        else if (Input.GetKeyDown(keyDown0) || Input.GetKeyDown(keyDown1))
        {
            if (bSnake)
            {
                switch (iFace)
                {
                    case 4:
                    case 5:
                    case 6:
                        onFace(2);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                onFace(2);
            }
        }
        else if (Input.GetKeyDown(keyLeft0) || Input.GetKeyDown(keyLeft1))
        {
            if (bSnake)
            {
                switch (iFace)
                {
                    case 2:
                    case 5:
                    case 8:
                        onFace(4);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                onFace(4);
            }
        }
        else if (Input.GetKeyDown(keyRight0) || Input.GetKeyDown(keyRight1))
        {
            if (bSnake)
            {
                switch (iFace)
                {
                    case 2:
                    case 5:
                    case 8:
                        onFace(6);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                onFace(6);
            }
        }
    }

    void FixedUpdate()
    {
        if (bMove)
        {
            // Values other than 2, 4, 6 and 8, including 5, leave the object where it is.
            switch (iFace)
            {
                case 2:
                    transformThis.Translate(Vector3.down * Time.deltaTime * fSpeed, space);
                    break;
                case 4:
                    transformThis.Translate(Vector3.left * Time.deltaTime * fSpeed, space);
                    break;
                case 6:
                    transformThis.Translate(Vector3.right * Time.deltaTime * fSpeed, space);
                    break;
                case 8:
                    transformThis.Translate(Vector3.up * Time.deltaTime * fSpeed, space);
                    break;
                default:
                    break;
            }
        }
    }

    public void onFace(int i_iDir)
    {
        iFace = i_iDir;
    }
}
