/*
 * Relays an event to the dialog queue after the base handling: a true boolean parameter queues the
 * dialog named by dialogName, and false closes it.
 */
using UnityEngine;
using SS;

#region Event to Dialog
public class EventToDialog : EventListener 
{
	public string dialogName;

	protected override void OnEvent(string eventID, Object origSrc, 
	                                bool paramBool, string paramString, 
	                                ref object paramRef, params object[] paramExtra)
	{
		base.OnEvent(eventID, origSrc, paramBool, paramString, ref paramRef, paramExtra);

		if(paramBool)
		{
			DialogList.CreateDialog(dialogName);
		}
		else
		{
			DialogList.CloseDialog(dialogName);
		}
	}	
}
#endregion
