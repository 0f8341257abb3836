/*
 * Keeps one EventSystem alive across scene loads: the first object to wake stores its EventSystem
 * in the shared static field and persists, and any later copy destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemSingleton : MonoBehaviour
{
    public static EventSystem eventSystemInstance; //=======事件系統實體，共有
    private bool checkSingleton()
    { //=======檢查Singleton
        if (eventSystemInstance == null)
        {
            eventSystemInstance = GetComponent<EventSystem>();
            DontDestroyOnLoad(this);
            return true;
        }
        if (eventSystemInstance == this)
        {
            return true;
        }
        // A later copy removes its whole GameObject, EventSystem included, so only the stored one
        // handles input.
        Destroy(gameObject);
        return false;
    }
    private void Awake()
    {
        if (!checkSingleton())
        {
            return;
        }
    }
}
