/*
 * Holds one persistent debug canvas that hot key 0 toggles by moving its content between the
 * origin and a hide position, starting hidden; checkSingleton keeps the first instance and makes
 * any later copy destroy its game object.
 */
using UnityEngine;

public class CanvasDebug : MonoBehaviour
{
    public static CanvasDebug instance;
    public Transform transformContent;
    public DebugFlagListBox debugFlagListBox;
    bool bEnable = false;

    bool checkSingleton() {

        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(this);
            return true;
        }
        if (instance == this) {
            return true;
        }
        Destroy(gameObject);
        return false;
    }

    void Awake() {
        if (!checkSingleton()) {
            return;
        }
    }

    void Start()
    {
        setEnable(false);

        InputManager.instance.eventHotKeyDown.Register(switchEnable);
    }
    public void switchEnable(int i_iKeyIndex) {
        // Any other hot key index is ignored.
        if (i_iKeyIndex != 0) {
            return;
        }

        setEnable(!bEnable);
    }
    public void setEnable(bool i_bEnable) {

        bEnable = i_bEnable;
        transformContent.localPosition = bEnable ? Vector3.zero : StaticFunctionEvbetec.s_positionHide;
    }
}
