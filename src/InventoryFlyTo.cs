/*
 * Starting in Start, moves this object toward a point below targetObj at 2 units per second and
 * hides it on arrival.
 */
using UnityEngine;
using System.Collections;

#region Inventory Fly To
public class InventoryFlyTo : MonoBehaviour 
{
	public GameObject targetObj;

	void Start()
	{
		StartCoroutine(FlyTo(gameObject, targetObj));
	}

	IEnumerator FlyTo(GameObject srcObj, GameObject targetObj)
	{
		// Without a target, the object is only hidden.
		if(srcObj != null && targetObj == null)
		{
			srcObj.SetActive(false);
		}

		if(srcObj != null && targetObj != null)
		{
			srcObj.SetActive(true);

			// Puts the destination 0.1 below the target's position.
			Vector3 offset = Vector3.down * 0.1f;

			while((srcObj.transform.position - targetObj.transform.position - offset).magnitude > 0.1f)
			{
				// The object is hidden once it is within 0.2 of the destination, before the 0.1
				// stop distance is reached.
				if((srcObj.transform.position - targetObj.transform.position - offset).magnitude < 0.2f)
				{
					srcObj.SetActive(false);
				}

				srcObj.transform.position = Vector3.MoveTowards(srcObj.transform.position, 
				                                                targetObj.transform.position + offset, 
				                                                2 * Time.deltaTime);
				yield return null;
			}

			srcObj.SetActive(false);
		}
	}
}
#endregion
