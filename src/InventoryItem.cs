/*
 * On an SS event, broadcasts InventorySystem-Pick with this item's ID and the original source,
 * then fires its afterPick events.
 */
using UnityEngine;

public class InventoryItem : SS.EventListener {
	public string itemID;

	public SS.EventArray afterPick;

    bool isPicked = false;

	protected override void OnEvent (string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra) {
        if (isPicked)
        {
            return;
        }

		// The pick broadcast goes out first, so afterPick handlers run after it.
		SS.EventManager.Broadcast ("InventorySystem-Pick", origSrc, true, itemID);

		afterPick.Broadcast (origSrc);
	}
}
