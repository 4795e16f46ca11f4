/*
 * Holds a table, loaded once from the MatchSystemData resource, mapping a chosen item ID to the
 * item IDs it can be used on and the events each pairing fires. The static constructor loads it
 * and subscribes to MatchSystem-Check; calling the empty Init is one way to make that run early. A
 * check from an InteractiveItem must name the currently chosen item; a matching pair fires its
 * events with a pick sound and Inventory-Disable, and a miss plays a wrong sound.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MatchSystem {
	static Dictionary<string, List<MatchSystemDataEntry>> matchEventMap = new Dictionary<string, List<MatchSystemDataEntry>>();

	public static string currFocus;

	static MatchSystem() {
		LoadMatchEventMap ();

		SS.EventManager.AddEventListener ("MatchSystem-Check", CheckMatch);
	}

	public static void Init() {

	}

	/// <summary>
	/// Returns without a sound unless the source is an InteractiveItem, the event's item is the
	/// chosen one and the table has it; only then can a mismatch play sfx-wrong.
	/// </summary>
	static void CheckMatch(string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra) {
		InteractiveItem interactiveItem = origSrc as InteractiveItem;

		if (interactiveItem == null) {
			return;
		}

		string matchedItem = paramString;

		if (InventorySystem.currChosenItem != matchedItem) {
			return;
		}

		if (matchEventMap.ContainsKey (matchedItem) == false) {
			return;
		}

		string checkedItem = interactiveItem.itemID;

		CheckMatch (matchedItem, checkedItem, true);
	}

    /// <summary>
    /// Stops at the first entry with an equal checkedItem, so duplicate pairs fire only the first
    /// entry's events. Without bAction it only reports, though a miss still broadcasts sfx-wrong.
    /// </summary>
    public static bool CheckMatch(string matchedItem, string checkedItem, bool bAction = false) {
        
		if(matchEventMap.ContainsKey(matchedItem)) {
			List<MatchSystemDataEntry> data = matchEventMap[matchedItem];
			for(int i = 0, imax = data.Count; i < imax; i ++) {
				MatchSystemDataEntry entry = data[i];
				if(entry.checkedItem == checkedItem) {
					if (bAction == true) {
						entry.doEvent.Broadcast (null);
						SS.EventManager.Broadcast ("sfx-pick", null, true);

						SS.EventManager.Broadcast ("Inventory-Disable", null, true);
					}
					return true;
				}
			}
		}

		SS.EventManager.Broadcast ("sfx-wrong", null, true);

        return false;
	}

	/// <summary>
	/// Entries lacking either ID are skipped; entries sharing a matched item are kept in asset
	/// order.
	/// </summary>
	static void LoadMatchEventMap() {
		MatchSystemData matchEventdata = Resources.Load ("MatchSystemData") as MatchSystemData;

		for (int i = 0; i < matchEventdata.matchSystemDataEntry.Length; i++) {
			MatchSystemDataEntry dataEntry = matchEventdata.matchSystemDataEntry[i];
			if (string.IsNullOrEmpty(dataEntry.matchedItem) || string.IsNullOrEmpty(dataEntry.checkedItem) ) {
				continue;
			}

			if(matchEventMap.ContainsKey(dataEntry.matchedItem) == false) {
				List<MatchSystemDataEntry> listData = new List<MatchSystemDataEntry>();
				listData.Add(dataEntry);
				matchEventMap.Add(dataEntry.matchedItem, listData);
			}
			else {
				List<MatchSystemDataEntry> listData = matchEventMap[dataEntry.matchedItem];
				listData.Add(dataEntry);
			}
		}

	}

}
