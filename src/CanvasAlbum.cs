/*
 * Raises eventMoveSwitch with false when the album is shown and with true when it is hidden.
 */
using UnityEngine;
public class CanvasAlbum : MonoBehaviour
{
    public EventSenderT<bool> eventMoveSwitch = new EventSenderT<bool>();
    public void show()
    {
        eventMoveSwitch.DoSomething(false);
    }
    public void hide()
    {
        eventMoveSwitch.DoSomething(true);
    }

}
