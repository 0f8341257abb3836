/*
 * Exposes four public methods that each take a string and can be attached as targets of inspector
 * events.
 */
using UnityEngine;

public class DebugLogPlay : MonoBehaviour
{
	#region serializable variable

	#endregion

	#region variable
	#endregion

	#region custom function
	#endregion

	#region events
	public void debugLog(string i_str)
	{
	}

	public void debugLogWarning(string i_str)
	{
	}

	public void debugLogError(string i_str)
	{
	}

	public void debugLogRealTime(string i_str)
	{
	}
	#endregion

}
