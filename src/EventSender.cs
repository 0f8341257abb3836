/// <summary>
/// Three publishers, each holding a multicast delegate of listeners; Register and UnRegister add or
/// remove handlers, and DoSomething calls them in registration order with no argument, one value,
/// or one value by reference.
/// </summary>
public class EventSender
{
    public delegate void PubEventHandler();
    private event PubEventHandler onPublish;

    public void DoSomething(){
        // The null check is needed because with no listeners, or after UnRegisterAll, the event
        // field is null and invoking it would throw.
        if(onPublish != null) this.onPublish();
    }

    public void Register(PubEventHandler in_onEvent)
    {
        this.onPublish += in_onEvent;
    }
    public void UnRegister(PubEventHandler in_onEvent)
    {
        // Removes one occurrence of the handler; removing a handler that was never registered
        // leaves the list unchanged.
        this.onPublish -= in_onEvent;
    }
    public void UnRegisterAll()
    {
        this.onPublish = null;
    }
}

public class EventSenderT<T>
{
    public delegate void PubEventHandler(T e);
    private event PubEventHandler onPublish;
    public void DoSomething(T e){
        if(onPublish != null) this.onPublish(e);
    }
    public void Register(PubEventHandler in_onEvent)
    {
        this.onPublish += in_onEvent;
    }
    public void UnRegister(PubEventHandler in_onEvent)
    {
        this.onPublish -= in_onEvent;
    }
    public void UnRegisterAll()
    {
        this.onPublish = null;
    }
}
public class EventSenderTRef<T>
{
    public delegate void PubEventHandler(ref T e);
    private event PubEventHandler onPublish;
    public void DoSomething(ref T e){
        // Changes one listener makes to e reach later listeners and the caller.
        if(onPublish != null) this.onPublish(ref e);
    }
    public void Register(PubEventHandler in_onEvent)
    {
        this.onPublish += in_onEvent;
    }
    public void UnRegister(PubEventHandler in_onEvent)
    {
        this.onPublish -= in_onEvent;
    }
    public void UnRegisterAll()
    {
        this.onPublish = null;
    }
}
