using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so this has no runtime effect.
/// </summary>
public class DialogSystem : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
