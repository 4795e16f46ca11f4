/*
 * Keeps targetObj at its starting offset from this object and turns it toward this object's
 * horizontal heading.
 */
using UnityEngine;

#region TorriRel VR Player
public class TorriRelVRPlayer : MonoBehaviour 
{
	public GameObject targetObj;
	private Vector3 origOffset;

	// Use this for initialization
	void Start () 
	{
		if(targetObj != null)
		{
			origOffset = targetObj.transform.position - transform.position;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(targetObj != null)
		{
			Vector3 fwd = gameObject.transform.forward.normalized;

			float pitch = fwd.y;
			fwd.y = 0;

			// When looking nearly straight up or down, the flattened forward is too short, so the
			// horizontal part of up gives the heading.
			if(fwd.sqrMagnitude <= 0.1f)
			{
				// Head cover to face
				fwd = gameObject.transform.up.normalized;

				fwd.y = 0;
			}

			fwd = fwd.normalized;

			targetObj.transform.LookAt(targetObj.transform.position + fwd);

			targetObj.transform.position = transform.position + origOffset;

			// Looking down moves the target back along the heading by half the pitch; for example,
			// a forward y of -0.4 moves it 0.2 back.
			if(pitch < 0)
			{
				targetObj.transform.position += pitch * fwd * 0.5f;
			}
		}
	}
}
#endregion
