/*
 * Responds to an SS event by setting a target object's active state to the event's bool, falling
 * back to its own GameObject when no target is assigned.
 */
using UnityEngine;

public class EventToActivate : SS.EventListener {
    public GameObject targetObj;
	protected override void OnEvent (string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra) {
		OnEvent ();

        if (targetObj != null)
        {
            targetObj.SetActive(paramBool);
        }
        else
        {
            gameObject.SetActive(paramBool);
        }
	}
}
