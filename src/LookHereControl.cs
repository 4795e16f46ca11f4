/*
 * Counts how long the head object looks toward this object, then fires doEvent once the count
 * reaches time and disables itself. OnEnable restarts the count.
 */
using UnityEngine;
using SS;

#region LookHere Control
public class LookHereControl : MonoBehaviour 
{
	public TextMesh hintText;
	public GameObject headObj;
	public float time = 5;

	float timer = 0;

	public EventArray doEvent;

	void OnEnable()
	{
		timer = 0;
	}

	void OnDisable()
	{
	}

	bool isVisible = false;
	// Update is called once per frame
	void Update () 
	{
		// Shows the remaining whole seconds; for example, time 5 and timer 1.7 give (int)3.3,
		// which is 3.
		string strHint = TextTable.GetText("goggle 3");

		strHint = strHint.Replace("$start second$", ((int)(time - timer)).ToString());

		if(hintText != null)
		{
			hintText.text = strHint;
		}

		isVisible = false;

		if(headObj != null)
		{
			float angle = Vector3.Angle(headObj.transform.forward, transform.position - headObj.transform.position);
			// Vector3.Angle is never negative, so this is a 30-degree cone. Looking away resets
			// the count to zero.
			isVisible = (angle <= 30.0f && angle > -30.0f);
		}

		if(isVisible)
		{
			timer += Time.deltaTime;
			if(timer >= time)
			{
				doEvent.Broadcast(this);
				timer = time;
				enabled = false;
			}
		}
		else
		{
			timer = 0;
		}
	}
}
#endregion
