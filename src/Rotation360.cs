/*
 * Repeats a rotation from the Euler angles fromRot to toRot every duration seconds, jumping back
 * to fromRot at each cycle end.
 */
using UnityEngine;

#region Rotation 360
public class Rotation360 : MonoBehaviour 
{

	public Vector3 fromRot = new Vector3(0, 0, 0);
	public Vector3 toRot = new Vector3(0, 0, 0);
	
	public int quantization;
	public float duration = 1.0f;
	float stateTimer = 0.0f;
	
	// Use this for initialization
	void Start () 
	{		
	}
	
	// Update is called once per frame
	void Update () 
	{
		stateTimer += Time.deltaTime;
		
		// Subtracting keeps the overshoot; with duration 1, a timer of 1.1 continues at 0.1.
		if(stateTimer > duration)
		{
			stateTimer -= duration;
		}
		
		if( duration != 0 )
		{
			Vector3 currAng = Vector3.Lerp(fromRot, toRot, stateTimer/duration);		
			transform.rotation = Quaternion.Euler(currAng);
		}		
	}
}
#endregion
