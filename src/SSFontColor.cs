/*
 * Writes color into the renderer's material every frame, so inspector changes show at once.
 */
using UnityEngine;

#region SS Font Color
public class SSFontColor : MonoBehaviour 
{
	public Color color;

	void Update () 
	{
		GetComponent<Renderer>().material.color = color;
	}
}
#endregion
