/*
 * Polls Unity's legacy Input API once per frame from a single persistent instance and republishes
 * what it finds through EventSenderT channels that other components register on. Mouse buttons,
 * the scroll wheel, confirm keys and restart are handled first, and they still run while
 * Time.timeScale is zero or player control is banned. Movement and hot keys come after those two
 * checks and stop with them. Movement is recomputed every frame from held keys, so eventDirection
 * and eventMove fire on every unpaused frame, Idle included. Key bindings are public fields and
 * can be changed in the Inspector or at run time.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputManager : MonoBehaviour
{
    #region singleton
    public static InputManager instance;
    /// <summary>
    /// Keeps the first instance alive across scene loads and returns true. Any later copy destroys
    /// its own GameObject and returns false, so Awake stops early. A repeated call on the
    /// registered instance returns true.
    /// </summary>
    bool checkSingleton()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            return true;
        }
        else if (instance == this)
        {
            return true;
        }
        Destroy(gameObject);
        return false;
    }
    public void Awake()
    {
        //singleton
        if (checkSingleton() == false)
        {
            return;
        }
    }
    #endregion

    /// <summary>
    /// Values follow the numeric-keypad layout, so each direction is the digit at that position
    /// around 5: Up is 8 above Idle, and LeftDown is 1 at the bottom-left. Other components in this
    /// code use the same digits as plain ints.
    /// </summary>
    public enum Direction
    {
        Idle = 5,
        Right = 6,
        Left = 4,
        Up = 8,
        Down = 2,
        RightUp = 9,
        RightDown = 3,
        LeftUp = 7,
        LeftDown = 1,
    }

    [Header("[禁止玩家控制（AI輸入不受影響）]")]
    [SerializeField]
    bool bBanPlayerControl = false;
    /// <summary>
    /// Blocks only the keyboard movement and hot-key part of Update. onMove and onDirection can
    /// still be called directly, so callers of those methods keep working while this is true.
    /// </summary>
    public bool BanPlayerControl
    {
        get
        {
            return bBanPlayerControl; 
        }
        set
        {
            bBanPlayerControl = value;
        }
    }

    [Header("[確認]")]
    [SerializeField]
    public KeyCode[] keyConfirmAr = new KeyCode[] { KeyCode.Return, KeyCode.KeypadEnter };

    [Header("[移動]")]
    [SerializeField]
    public KeyCode keyUp_0 = KeyCode.UpArrow;
    public KeyCode keyUp_1 = KeyCode.W;
    public KeyCode keyDown_0 = KeyCode.DownArrow;
    public KeyCode keyDown_1 = KeyCode.S;
    public KeyCode keyLeft_0 = KeyCode.LeftArrow;
    public KeyCode keyLeft_1 = KeyCode.A;
    public KeyCode keyRight_0 = KeyCode.RightArrow;
    public KeyCode keyRight_1 = KeyCode.D;

    [Header("[熱鍵群組]")]
    public KeyCode[] keyHotAr_0 = new KeyCode[] {
            KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4,
            KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8 };

    public KeyCode[] keyHotAr_1 = new KeyCode[] {
            KeyCode.Keypad1, KeyCode.Keypad2, KeyCode.Keypad3, KeyCode.Keypad4,
            KeyCode.Keypad5, KeyCode.Keypad6, KeyCode.Keypad7, KeyCode.Keypad8 };

    [Header("[重新開始]")]
    [SerializeField]
    public KeyCode keyRestart = KeyCode.R;

    /// <summary>
    /// Listeners register on these senders, and each DoSomething call hands the payload to them
    /// from inside Update. eventConfirm and the three hot-key senders carry the index of the key
    /// within its array, not the KeyCode.
    /// </summary>
    public EventSenderT<InputMouseClickData> eventMouseDown = new EventSenderT<InputMouseClickData>();
    public EventSenderT<InputMouseClickData> eventMouseUp = new EventSenderT<InputMouseClickData>();
    public EventSenderT<InputMouseScrollData> eventMouseScrollWheel = new EventSenderT<InputMouseScrollData>();
    public EventSenderT<Direction> eventDirection = new EventSenderT<Direction>();
    public EventSenderT<Direction> eventMove = new EventSenderT<Direction>();
    public EventSenderT<int> eventHotKeyDown = new EventSenderT<int>();
    public EventSenderT<int> eventHotKeyUp = new EventSenderT<int>();
    public EventSenderT<int> eventHotKey = new EventSenderT<int>();
    public EventSenderT<int> eventConfirm = new EventSenderT<int>();
    public EventSender eventRestart = new EventSender();

	/// <summary>
	/// Scroll deltas whose absolute value is not above this are dropped. With 0.01, a delta of
	/// 0.005 sends nothing and a delta of -1 is sent as -1.
	/// </summary>
	[Range(0f, 10000f)]
    public float fMouseScrollIgnoreAbs = 0.01f;

    void Update()
    {
        #region mouse button
		// Both payloads share the same mouse position, read once this frame.
		InputMouseClickData inputMouseClickData = new InputMouseClickData();
		InputMouseScrollData inputMouseScrollData = new InputMouseScrollData();

		inputMouseClickData.mouseScreenPosition = inputMouseScrollData.mouseScreenPosition = Input.mousePosition;
        // Only one button-down is reported per frame, lowest button index first, so pressing left
        // and right together in one frame sends just button 0. The button-up chain is separate, so
        // a down and an up can both be sent in the same frame.
        if (Input.GetMouseButtonDown(0))
        {
            inputMouseClickData.iButton = 0;
            eventMouseDown.DoSomething(inputMouseClickData);
        }
        else if (Input.GetMouseButtonDown(1))
        {
            inputMouseClickData.iButton = 1;
            eventMouseDown.DoSomething(inputMouseClickData);
        }
        else if (Input.GetMouseButtonDown(2))
        {
            inputMouseClickData.iButton = 2;
            eventMouseDown.DoSomething(inputMouseClickData);
        }
        if (Input.GetMouseButtonUp(0))
        {
            inputMouseClickData.iButton = 0;
            eventMouseUp.DoSomething(inputMouseClickData);
        }
        else if (Input.GetMouseButtonUp(1))
        {
            inputMouseClickData.iButton = 1;
            eventMouseUp.DoSomething(inputMouseClickData);
        }
        else if (Input.GetMouseButtonUp(2))
        {
            inputMouseClickData.iButton = 2;
            eventMouseUp.DoSomething(inputMouseClickData);
        }
        #endregion

        #region scroll wheel
        if (Input.mouseScrollDelta.y > fMouseScrollIgnoreAbs
            || Input.mouseScrollDelta.y < -fMouseScrollIgnoreAbs)
        {
            inputMouseScrollData.fScroll = Input.mouseScrollDelta.y;
            eventMouseScrollWheel.DoSomething(inputMouseScrollData);
        }
        #endregion

        // Every confirm key is checked, so two keys pressed in the same frame send two events,
        // with indices 0 and 1.
        if (keyConfirmAr.Length > 0)
        {
            for (int i = 0, imax = keyConfirmAr.Length; i < imax; i++)
            {
                if (Input.GetKeyDown(keyConfirmAr[i]))
                {
                    eventConfirm.DoSomething(i);
                }
            }
        }

        if (Input.GetKeyDown(keyRestart))
        {
            eventRestart.DoSomething();
        }

        // Everything after this stops while paused or banned; the mouse, scroll, confirm and
        // restart handling above has already run.
        if (Time.timeScale <= 0f)
        {
            return;
        }

        if (bBanPlayerControl)
        {
            return;
        }

		#region arrow keys
		// Up wins over down and left wins over right when opposite keys are held. A vertical key
		// held with a horizontal one gives the diagonal: with W and D held, RightUp (9) is sent.
		if (Input.GetKey(keyUp_0) || Input.GetKey(keyUp_1))
        {
            if (Input.GetKey(keyLeft_0) || Input.GetKey(keyLeft_1))
            {
                onMove(Direction.LeftUp);
            }
            else if (Input.GetKey(keyRight_0) || Input.GetKey(keyRight_1))
            {
                onMove(Direction.RightUp);
            }
            else
            {
                onMove(Direction.Up);
            }
        }
        else if (Input.GetKey(keyDown_0) || Input.GetKey(keyDown_1))
        {
            if (Input.GetKey(keyLeft_0) || Input.GetKey(keyLeft_1))
            {
                onMove(Direction.LeftDown);
            }
            else if (Input.GetKey(keyRight_0) || Input.GetKey(keyRight_1))
            {
                onMove(Direction.RightDown);
            }
            else
            {
                onMove(Direction.Down);
            }
        }
        else if (Input.GetKey(keyLeft_0) || Input.GetKey(keyLeft_1))
        {
            onMove(Direction.Left);
        }
        else if (Input.GetKey(keyRight_0) || Input.GetKey(keyRight_1))
        {
            onMove(Direction.Right);
        }
        else
        {
            // Idle is sent on every frame in which no movement key is held, so listeners see a
            // stop instead of the last direction lingering.
            onMove(Direction.Idle);
        }
        #endregion

        #region hot key
        // The loop stops after the first key in the array that produced any event this frame, so
        // at most one index is reported per array; holding 2 and 3 reports only index 1. GetKey is
        // also true on the press frame, so a fresh press sends both eventHotKeyDown and
        // eventHotKey for that index.
        if (keyHotAr_0.Length > 0)
        {
            bool bHotKeyPressed = false;
            for (int i = 0, imax = keyHotAr_0.Length; i < imax && bHotKeyPressed == false; i++)
            {
                if (Input.GetKeyDown(keyHotAr_0[i]))
                {
                    eventHotKeyDown.DoSomething(i);
                    bHotKeyPressed = true;
                }
                if (Input.GetKeyUp(keyHotAr_0[i]))
                {
                    eventHotKeyUp.DoSomething(i);
                    bHotKeyPressed = true;
                }
                if (Input.GetKey(keyHotAr_0[i]))
                {
                    eventHotKey.DoSomething(i);
                    bHotKeyPressed = true;
                }
            }
        }
        // The second array reports through the same senders with its own indices, so Alpha3 and
        // Keypad3 both arrive as index 2. If both are pressed, index 2 can be sent twice in one
        // frame.
        if (keyHotAr_1.Length > 0)
        {
            bool bHotKeyPressed = false;
            for (int i = 0, imax = keyHotAr_1.Length; i < imax && bHotKeyPressed == false; i++)
            {
                if (Input.GetKeyDown(keyHotAr_1[i]))
                {
                    eventHotKeyDown.DoSomething(i);
                    bHotKeyPressed = true;
                }
                if (Input.GetKeyUp(keyHotAr_1[i]))
                {
                    eventHotKeyUp.DoSomething(i);
                    bHotKeyPressed = true;
                }
                if (Input.GetKey(keyHotAr_1[i]))
                {
                    eventHotKey.DoSomething(i);
                    bHotKeyPressed = true;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// eventDirection always fires before eventMove for the same value. onDirection alone notifies
    /// listeners of a facing without a move.
    /// </summary>
    public void onMove(Direction i_direction)
    {
        onDirection(i_direction);
        eventMove.DoSomething(i_direction);
    }

    public void onDirection(Direction i_direction)
    {
        eventDirection.DoSomething(i_direction);
    }
}
