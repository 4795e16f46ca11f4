/*
 * Registers itself with the inventory system in Awake and, when focused, asks the match system to
 * check its itemID against the current focus.
 */
using UnityEngine;

#region Inventory Item UI
public class InventoryItemUI : FocusToEvent
{
	public int id;
	public string itemID;

	protected override void Awake()
	{
		base.Awake();

		InventorySystem.RegisterUI(this);
	}

	// Use this for initialization
	void Start ()
	{
	
	}

	public void SetTexture(Texture2D tex, string _itemID = "")
	{
		// A null texture is replaced by the "alpha" resource; the item ID is overwritten on every
		// call, defaulting to empty.
		if(tex == null)
		{
			tex = Resources.Load("alpha", typeof(Texture2D)) as Texture2D;
		}
		
		GetComponent<Renderer>().material.mainTexture = tex;
		itemID = _itemID;
	}
	
	protected override void DoFocus()
	{
		MatchSystem.CheckMatch(itemID, 
		                       MatchSystem.currFocus,
		                       true);

		Debug.Log(itemID + "-" + MatchSystem.currFocus);
	}
}
#endregion
