/*
 * Asset holding card rows plus sheet and worksheet names. OnEnable swaps a null dataArray for an
 * empty one, so loops over it never hit null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CardFromExcel : ScriptableObject{

	public CardFromExcelData[] dataArray;
	public List<CardFromExcelData> dataList;

	[HideInInspector]
	[SerializeField]
	public string SheetName = string.Empty;
	[HideInInspector]
	[SerializeField]
	public string WorksheetName = string.Empty;

	private void OnEnable()
	{
		if( dataArray == null )
			dataArray = new CardFromExcelData[0];
	}

}
