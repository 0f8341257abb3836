/*
 * Marker attribute for fields that carries no data or logic of its own.
 */
using UnityEngine;
using System;

//adding this allows us to expose the field as changeable in the editor
[AttributeUsage(AttributeTargets.Field)]
public class ExposePropertyAttribute : Attribute

{
	public ExposePropertyAttribute() 
	{
		
	}
}
