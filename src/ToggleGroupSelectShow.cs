/*
 * Turns a Toggle's on/off changes into two separate events: onSelected runs when it becomes on,
 * onUnselected when it becomes off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleGroupSelectShow : MonoBehaviour
{
    [Tooltip("選項")]
    Toggle toggleThis;
    [Tooltip("被選取時")]
    public UnityEngine.Events.UnityEvent onSelected = new UnityEngine.Events.UnityEvent();
    [Tooltip("被取消選取時")]
    public UnityEngine.Events.UnityEvent onUnselected = new UnityEngine.Events.UnityEvent();
    private void Awake()
    {
        // toggleThis is private and unserialized, so it is normally null here and the Toggle on
        // the same object is used.
        if (toggleThis == null)
        {
            toggleThis = GetComponent<Toggle>();
        }
        toggleThis.onValueChanged.AddListener(onValueChanged);
    }
    void onValueChanged(bool i_bIsOn)
    {
        if (i_bIsOn)
        {
            onSelected.Invoke();
        }
        else
        {
            onUnselected.Invoke();
        }
    }
}
