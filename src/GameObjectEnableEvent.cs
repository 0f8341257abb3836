/*
 * Raises an event that carries this GameObject whenever the object is enabled or disabled, so
 * listeners can tell which object changed.
 */
using UnityEngine;

public class GameObjectEnableEvent : MonoBehaviour
{
    public EventSenderT<GameObject> evtEnable = new EventSenderT<GameObject>();
    public EventSenderT<GameObject> evtDisable = new EventSenderT<GameObject>();

    private GameObject gobjThis = null;

    void Awake()
    {
        // Cached in Awake, which Unity runs before this object's first OnEnable.
        this.gobjThis = this.gameObject;
    }

    void OnEnable()
    {
        evtEnable.DoSomething(gobjThis);
    }

    void OnDisable()
    {
        evtDisable.DoSomething(gobjThis);
    }
}
