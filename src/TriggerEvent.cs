/*
 * Republishes 3D and 2D trigger enter and exit callbacks as events carrying this object and the
 * other object. Each callback bumps its own counter, and the event fires only from the Min-th call
 * through the Max-th. A Max of 0 means there is no upper bound, and a Min of 0 or less turns that
 * event off. initialize zeroes both counters and toggles the collider off and on.
 */
using UnityEngine;

public class TriggerEventData
{
	public GameObject gameobjectThis;

	public GameObject gameobjectHit;


	public TriggerEventData(GameObject i_gameobjectThis, GameObject i_gameobjectHit)
	{
		this.gameobjectThis = i_gameobjectThis;
		this.gameobjectHit = i_gameobjectHit;
	}
}

public class TriggerEvent : MonoBehaviour
{

	public EventSenderT<TriggerEventData> eventTriggerEnter = new EventSenderT<TriggerEventData>();


	public EventSenderT<TriggerEventData> eventTriggerExit = new EventSenderT<TriggerEventData>();

	/// <summary>
	/// With iEnterMin 2 and iEnterMax 3, the second and third entries fire, and the first and the
	/// fourth onward do not.
	/// </summary>
	public int iEnterMin = 1;

	public int iEnterMax;

	private int iEnterNow;

	public int iExitMin = 1;

	public int iExitMax;

	private int iExitNow;

	private Collider colliderThis;


	private void Awake()
	{
		this.colliderThis = base.GetComponent<Collider>();
	}

	/// <summary>
	/// 初始化物件，重设内部资料
	/// </summary>
	public void initialize()
	{
		// Counters only go back to zero here, so a component that has passed its Max stays silent
		// until initialize runs.
		this.iEnterNow = (this.iExitNow = 0);
		this.resetCollider();
	}


	private void OnTriggerEnter(Collider i_collider)
	{
		if (this.iEnterMin > 0)
		{
			// The counter keeps rising after Max is passed, so a later rise of Max does not reopen
			// the window without initialize.
			this.iEnterNow++;
			if (this.iEnterNow >= this.iEnterMin)
			{
				// A Max of 0 removes the upper bound, so every call from Min onward fires.
				if (this.iEnterNow <= this.iEnterMax || this.iEnterMax == 0)
				{
					this.eventTriggerEnter.DoSomething(new TriggerEventData(base.gameObject, i_collider.gameObject));
				}
			}
		}
	}


	private void OnTriggerExit(Collider i_collider)
	{
		// Exit counting is independent of entries, with its own Min, Max and counter.
		if (this.iExitMin > 0)
		{
			this.iExitNow++;
			if (this.iExitNow >= this.iExitMin)
			{
				if (this.iExitNow <= this.iExitMax || this.iExitMax == 0)
				{
					this.eventTriggerExit.DoSomething(new TriggerEventData(base.gameObject, i_collider.gameObject));
				}
			}
		}
	}


	public void resetCollider()
	{
		// Collider comes from Awake, so calling this before Awake has run would fail.
		this.colliderThis.enabled = false;
		this.colliderThis.enabled = true;
	}
}

public class TriggerEvent2DData
{
	public GameObject gameobjectThis;

	public GameObject gameobjectHit;


	public TriggerEvent2DData(GameObject i_gameobjectThis, GameObject i_gameobjectHit)
	{
		this.gameobjectThis = i_gameobjectThis;
		this.gameobjectHit = i_gameobjectHit;
	}
}

/// <summary>
/// Same counting rules as TriggerEvent, but for Collider2D and the 2D trigger callbacks.
/// </summary>
public class TriggerEvent2D : MonoBehaviour
{

	public EventSenderT<TriggerEvent2DData> eventTriggerEnter = new EventSenderT<TriggerEvent2DData>();


	public EventSenderT<TriggerEvent2DData> eventTriggerExit = new EventSenderT<TriggerEvent2DData>();

	public int iEnterMin = 1;

	public int iEnterMax;

	private int iEnterNow;

	public int iExitMin = 1;

	public int iExitMax;

	private int iExitNow;

	private Collider2D collider2DThis;


	private void Awake()
	{
		// initialize and resetCollider rely on this Collider2D existing on the same object.
		this.collider2DThis = base.GetComponent<Collider2D>();
	}


	private void OnTriggerEnter2D(Collider2D i_collider)
	{
		if (this.iEnterMin > 0)
		{
			this.iEnterNow++;
			if (this.iEnterNow >= this.iEnterMin)
			{
				if (this.iEnterNow <= this.iEnterMax || this.iEnterMax == 0)
				{
					this.eventTriggerEnter.DoSomething(new TriggerEvent2DData(base.gameObject, i_collider.gameObject));
				}
			}
		}
	}


	private void OnTriggerExit2D(Collider2D i_collider)
	{
		if (this.iExitMin > 0)
		{
			this.iExitNow++;
			if (this.iExitNow >= this.iExitMin)
			{
				if (this.iExitNow <= this.iExitMax || this.iExitMax == 0)
				{
					this.eventTriggerExit.DoSomething(new TriggerEvent2DData(base.gameObject, i_collider.gameObject));
				}
			}
		}
	}


	public void initialize()
	{
		this.iEnterNow = (this.iExitNow = 0);
		this.resetCollider();
	}


	public void resetCollider()
	{
		this.collider2DThis.enabled = false;
		this.collider2DThis.enabled = true;
	}
}
