/*
 * On Awake, builds a CultureInfo for each listed culture name in turn; an unknown name would throw
 * CultureNotFoundException.
 */
using System;
using System.Globalization;
using UnityEngine;

public class CultureLocalTime : MonoBehaviour
{

	private void Awake()
	{
		DateTime now = DateTime.Now;
		foreach (string name in new string[]
		{
			"en-US",
			"en-GB",
			"fr-FR",
			"de-DE",
			"ru-RU",
			"ja-JP",
			"zh-TW",
			"zh-HK",
			"zh-CN"
		})
		{
			CultureInfo cultureInfo = new CultureInfo(name);
		}
	}

}
