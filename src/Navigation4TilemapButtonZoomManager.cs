/*
 * The buttons of a zoomed (route) map. doAwake makes each button raise eventClickButtonIndex with
 * its index as text, which SceneBigMap passes on to the big map's Navigation4TilemapButtonManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Navigation4TilemapButtonZoomManager : MonoBehaviour
{
    public Button[] buttonNavigationAr;

    public EventSenderT<string> eventClickButtonIndex = new EventSenderT<string>();

    public void doAwake()
    {
        for (int i = 0; i < buttonNavigationAr.Length; i++)
        {
            string l_strIndex = i.ToString();
            buttonNavigationAr[i].onClick.AddListener(() => eventClickButtonIndex.DoSomething(l_strIndex));
        }
    }
}
