/*
 * While the pointer is held down on this object, raises eventLongPress with strParameter every
 * frame (the move arrows send their direction name this way); release or leaving stops it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RepeatPressEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public string strParameter;

    public EventSenderT<string> eventLongPress = new EventSenderT<string>();

    private bool bPressing;

    public void OnPointerDown(PointerEventData i_data)
    {
        bPressing = true;
    }

    public void OnPointerUp(PointerEventData i_data)
    {
        bPressing = false;
    }

    public void OnPointerExit(PointerEventData i_data)
    {
        bPressing = false;
    }

    private void OnDisable()
    {
        bPressing = false;
    }

    private void Update()
    {
        if (bPressing)
        {
            eventLongPress.DoSomething(strParameter);
        }
    }
}
