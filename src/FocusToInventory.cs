/*
 * Sends the same inventory broadcasts as the event listener, but on focus after the base focus
 * handling. PICK sends a slot for this object with uiTex, while USE and USE_OVER send only itemID
 * with true.
 */
using UnityEngine;
using SS;

#region Focus to Inventory
public class FocusToInventory : FocusToEvent
{
	public InventoryAction action = InventoryAction.PICK;
	public string itemID;
	public Texture2D uiTex = null;

	public enum InventoryAction
	{
		PICK,
		USE,
		USE_OVER,
	}

	protected override void DoFocus()
	{
		base.DoFocus();

		object instObj = null;
		
		switch(action)
		{
		case InventoryAction.PICK:
			InventorySystem.InventorySlot item = 
				new InventorySystem.InventorySlot(gameObject, this, uiTex);
			
			EventManager.Broadcast("InventorySystem-Pick", this, true, itemID, ref instObj, new object[]{item});
			break;
			
		case InventoryAction.USE:			
			EventManager.Broadcast("InventorySystem-Use", this, true, itemID);
			break;
			
		case InventoryAction.USE_OVER:			
			EventManager.Broadcast("InventorySystem-UseOver", this, true, itemID);
			break;
		}
	}
}
#endregion
