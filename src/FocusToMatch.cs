/*
 * On focus, stores itemID as the current match focus, filling it with the object's name when
 * empty. It then enables the inventory if a match exists, or fires onNonMatching.
 */
using UnityEngine;
using SS;

#region Focus to Match
public class FocusToMatch : FocusToEvent
{
	public string itemID;

	public EventArray onNonMatching;

	protected override void DoFocus()
	{
		base.DoFocus();

		if(itemID == null || itemID == string.Empty)
		{
			itemID = gameObject.name;
		}

		MatchSystem.currFocus = itemID;

		if(InventorySystem.CheckMatchExist())
		{
			EventManager.Broadcast("Inventory-Enable", this, true, null);
		}
		else
		{
			onNonMatching.Broadcast(this);
		}
	}
}
#endregion
