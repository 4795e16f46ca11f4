/*
 * On focus, asks the current UI camera for a close-up of targetObj, or of this object when none is
 * set, at that object's position.
 */
using UnityEngine;

#region Focus to CloseUp
public class FocusToCloseUp : FocusToEvent
{
	public GameObject targetObj = null;

	protected override void DoFocus()
	{
		base.DoFocus();

		if(InteractiveCamera.currUICam != null)
		{
			Vector3 targetPos = transform.position;

			if(targetObj != null)
			{
				targetPos = targetObj.transform.position;
			}

			InteractiveCamera.currUICam.SetCloseUp(targetObj == null ? gameObject : targetObj, targetPos);
		}
	}
}
#endregion
