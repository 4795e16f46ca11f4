/*
 * Copies each event's boolean parameter into OpenDiveSensor.autoFullscreen after the base
 * handling, so a single event can turn auto-fullscreen on or off.
 */
using UnityEngine;
using SS;

#region Event to Fullscreen
public class EventToFullscreen : EventListener 
{
	protected override void OnEvent(string eventID, Object origSrc, 
	                                bool paramBool, string paramString, 
	                                ref object paramRef, params object[] paramExtra)
	{
		base.OnEvent(eventID, origSrc, paramBool, paramString, ref paramRef, paramExtra);
		
		OpenDiveSensor.autoFullscreen = paramBool;
	}
	
}
#endregion
