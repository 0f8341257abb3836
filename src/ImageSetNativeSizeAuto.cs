/*
 * Each time the object is enabled, calls SetNativeSize on its components, and optionally on all
 * children, so images resize to their sprite's pixel size.
 */
using UnityEngine;

public class ImageSetNativeSizeAuto : MonoBehaviour
{
    public bool bContainChildren;
    public bool bActiveOnEnable = true;
    private void OnEnable()
    {
        if (!bActiveOnEnable)
        {
            return;
        }
        // BroadcastMessage reaches this object and every descendant; SendMessage reaches only this
        // object's components.
        if (bContainChildren)
        {
            setNativeSizeBroadcastMessage();
        }
        else
        {
            setNativeSizeSendMessage();
        }
    }
    public void setNativeSizeBroadcastMessage()
    {
        BroadcastMessage("SetNativeSize");
    }
    public void setNativeSizeSendMessage()
    {
        SendMessage("SetNativeSize");
    }
}
