/*
 * Turns an SS event's bool into a ColliderLocker lock or unlock on a target object under a named
 * flag, optionally through its children.
 */
using UnityEngine;

public class EventToColliderLocker : SS.EventListener {
	public GameObject targetObj;
	public bool unlock;
	public string flag = "default";
	public bool bRecursive = true;

	protected override void OnEvent (string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra) {
        if (targetObj == null)
        {
            // The fallback is stored in the field, so later events keep targeting this object.
            targetObj = gameObject;
        }

		// With unlock set, true unlocks and false locks; without it, true locks and false unlocks.
		if (unlock == true) {
			if (paramBool == false) {
                ColliderLocker.Lock(targetObj, flag, bRecursive);
			}
			else {
                ColliderLocker.Unlock(targetObj, flag, bRecursive);
			}
		}
		else {
			if (paramBool == true) {
                ColliderLocker.Lock(targetObj, flag, bRecursive);
			}
			else {
                ColliderLocker.Unlock(targetObj, flag, bRecursive);
			}
		}
	}
}
