/*
 * Holds a multiline text field for the inspector; Start does nothing with it.
 */
using UnityEngine;

#region DynamicLoadCS
public class ExternalEval : MonoBehaviour 
{
	[Multiline(20)]
	public string evalContent = string.Empty;
	
	void Start () 
	{
	}
}
#endregion
