/*
 * Shows a ban panel whose link collider starts disabled, then asks GetWebTime for server time
 * every three seconds until a date arrives. onWebTime then either shows an update notice with the
 * link enabled, or hides the panel.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class BanAppTimer : MonoBehaviour
{
	public GetWebTime getWebTime;

	public GameObject gameobjectBan;

	private Collider colliderURL;

	public UnityEngine.UI.Text uilabelText;

	public DateTime datetimeLimit = new DateTime(2017, 7, 30);

	private WaitForSeconds waitGetWebTimeRetry = new WaitForSeconds(3f);


	private void Awake()
	{
		this.gameobjectBan.SetActive(true);
		this.colliderURL = this.gameobjectBan.GetComponent<Collider>();
		// The link stays unclickable unless a fetched date has reached the limit.
		this.colliderURL.enabled = false;
		this.getWebTime.eventDateToLocalTime.Register(new EventSenderT<DateTime>.PubEventHandler(this.onWebTime));
		base.StartCoroutine(this.waitUntilGetWebTime());
	}


	private IEnumerator waitUntilGetWebTime()
	{
		while (!this.getWebTime.bGetTimeSuccessfully)
		{
			// Each call starts new requests to every host, so slow replies from earlier rounds can
			// still arrive later.
			this.getWebTime.getWebTime();
			yield return this.waitGetWebTimeRetry;
		}
		yield break;
	}


	private void onWebTime(DateTime i_dateTime)
	{
		// A date equal to the limit counts as reached.
		if (this.datetimeLimit <= i_dateTime)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("You may download the\nlatest version\nfrom App Store\nor Google Play.\n\n[3B5998]facebook:\n[-]");
			this.uilabelText.text = stringBuilder.ToString();
			this.colliderURL.enabled = true;
		}
		else
		{
			this.gameobjectBan.SetActive(false);
		}
	}
}
