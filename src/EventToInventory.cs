/*
 * Turns any received event into an inventory broadcast chosen by action, sending itemID with true.
 * It does not call the base handler.
 */
using SS;
using UnityEngine;

#region EventToInventory
public class EventToInventory : EventListener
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

	protected override void OnEvent(string eventID, Object origSrc, 
	                                bool paramBool, string paramString, 
	                                ref object paramRef, params object[] paramExtra)
	{
		object instObj = null;

		switch(action)
		{
		case InventoryAction.PICK:
			InventorySystem.InventorySlot item = 
				new InventorySystem.InventorySlot(gameObject, this, uiTex);

			// A slot built from this object, this listener and uiTex travels in the extra
			// parameters. instObj is passed by ref but is not read afterwards.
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
