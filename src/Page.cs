using UnityEngine;
using SS;

#region Page
public class Page : MonoBehaviour 
{
	public EventArray enter;
	public EventArray leave;

	// Use this for initialization
	void Start () 
	{
		PageControl.Add(this);

		enabled = false;
		gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () 
	{
	}

	public void OnEnter()
	{
		enter.Broadcast(this);
	}

	public void OnLeave()
	{
		leave.Broadcast(this);
	}
}
#endregion
