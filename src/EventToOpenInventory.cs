/*
 * When an event with a true boolean arrives, moves uiObj to the current UI camera's root object,
 * copying its position and rotation. False events and missing references change nothing.
 */
using UnityEngine;

#region Event to Open Inventory
public class EventToOpenInventory : SS.EventListener
{
	public GameObject uiObj;

	protected override void OnEvent(string eventID, Object origSrc, 
	                                bool paramBool, string paramString, 
	                                ref object paramRef, params object[] paramExtra)
	{
		if(paramBool)
		{
			if(uiObj != null && InteractiveCamera.currUICam != null && InteractiveCamera.currUICam.rootObj != null)
			{
				uiObj.transform.position = InteractiveCamera.currUICam.rootObj.transform.position;
				uiObj.transform.rotation = InteractiveCamera.currUICam.rootObj.transform.rotation;
			}
		}
	}
}
#endregion
