/*
 * Keeps a static store of picked-up items keyed by string ID and drives up to ten UI slots from
 * it. Init registers handlers for the inventory-enable, pick, choose, use and use-over events, and
 * Shutdown removes the same five. All handlers share the static package dictionary and uiItems
 * array. A pick stores the slot passed in the event's extra parameters, disables its collider and
 * sends it flying to the current camera rig, while a use-over removes the ID. Inventory-enable
 * redraws the registered UI from the dictionary, and CheckMatchExist asks MatchSystem whether any
 * held ID matches MatchSystem.currFocus.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inventory keyed by item ID; each ID can be held only once.
/// </summary>
public static class InventorySystem {
	public static string currChosenItem;

	static Dictionary<string, InventorySlot> package = new Dictionary<string, InventorySlot> ();

	/// <summary>
	/// Fixed ten UI slots, indexed by InventoryItemUI.id, which must be 0 to 9.
	/// </summary>
	static InventoryItemUI[] uiItems = new InventoryItemUI[10];

	/// <summary>
	/// Holds the picked GameObject, an associated Object and the texture shown in its UI slot, all
	/// set only through the constructor.
	/// </summary>
	public class InventorySlot {
		public GameObject go;
		public Object obj;
		public Texture2D uiTex;

		public InventorySlot(GameObject _go, Object _obj, Texture2D _uiTex){
			go = _go;
			obj = _obj;
			uiTex = _uiTex;
		}
	}

	public static void Init() {
		SS.EventManager.AddEventListener ("Inventory-Enable", OnInventoryEnable);
		SS.EventManager.AddEventListener ("InventorySystem-Pick", PickInventoryItem);
		SS.EventManager.AddEventListener ("InventorySystem-Choose", ChooseInventoryItem);
		SS.EventManager.AddEventListener ("InventorySystem-Use", OnUse);
		SS.EventManager.AddEventListener ("InventorySystem-UseOver", OnUseOver);
	}

	public static void Shutdown(){
		SS.EventManager.RemoveEventListener ("Inventory-Enable", OnInventoryEnable);
		SS.EventManager.RemoveEventListener ("InventorySystem-Pick", PickInventoryItem);
		SS.EventManager.RemoveEventListener ("InventorySystem-Choose", ChooseInventoryItem);
		SS.EventManager.RemoveEventListener ("InventorySystem-Use", OnUse);
		SS.EventManager.RemoveEventListener ("InventorySystem-UseOver", OnUseOver);
	}

    /// <summary>
    /// Clears held items only; registered UI slots, currChosenItem and event listeners stay as they
    /// are.
    /// </summary>
    public static void Reset()
    {
        package.Clear();
    }

	static void OnUse(string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra) {
		if (package.ContainsKey (paramString)) {
		}
	}

	/// <summary>
	/// Ends an item's use by dropping its ID from the inventory; an unknown ID is ignored.
	/// </summary>
	static void OnUseOver(string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra) {
		if (package.ContainsKey (paramString)) {
			package.Remove (paramString);
		}
	}

	/// <summary>
	/// Fills registered UI slots in dictionary order and clears the remaining ones; holding more
	/// than ten items would overrun the array.
	/// </summary>
	static void OnInventoryEnable(string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra){
		int index = 0;
		foreach(KeyValuePair<string, InventorySlot> kvp in package){
			// index advances only past registered slots, so an item meeting an unregistered slot
			// is skipped and not shown; for example, with slot 0 unregistered, no item is ever
			// shown.
			if(uiItems[index] != null){
				uiItems[index].SetTexture(kvp.Value.uiTex, kvp.Key);
				index ++;
			}
		}
		for (; index < uiItems.Length; index ++) {
			if(uiItems[index] != null){
				uiItems[index].SetTexture(null, string.Empty);
			}
		}
	}

	/// <summary>
	/// A later UI with the same id replaces the earlier one, and an id outside 0 to 9 throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static void RegisterUI(InventoryItemUI ui) {
		uiItems [ui.id] = ui;
	}

	/// <summary>
	/// Stops at the first matching key, and returns false for an empty inventory.
	/// </summary>
	public static bool CheckMatchExist() {
		foreach (KeyValuePair<string, InventorySlot> pair in package) {
			if(MatchSystem.CheckMatch(pair.Key, MatchSystem.currFocus)) {
				return true;
			}
		}
		return false;
	}

	static void PickInventoryItem(string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra){
        // A duplicate pick plays the wrong sound and leaves the stored slot untouched.
        if (package.ContainsKey(paramString))
        {
			SS.EventManager.Broadcast ("sfx-wrong", origSrc, true);
            return;
        }

		InventorySlot slot = null;

		// A slot comes only from paramExtra[0]; without one, the pick is dropped silently.
		if (paramExtra.Length > 0) {
			slot = paramExtra [0] as InventorySlot;
		}

		if (slot != null) {
            // Items without a collider are still stored, but they neither fly nor get disabled.
            if (slot.go != null && slot.go.GetComponent<Collider>() != null) {
				slot.go.GetComponent<Collider>().enabled = false;
                InventoryFlyTo flyTo = slot.go.AddComponent<InventoryFlyTo>();
                // Needs an enabled InteractiveCamera, because currUICam is dereferenced here.
                flyTo.targetObj = InteractiveCamera.currUICam.rootObj;
            }

			package.Add(paramString, slot);

			SS.EventManager.Broadcast ("sfx-pick", origSrc, true);
            Dump();
		}

	}

    public static void Dump()
    {
        foreach (KeyValuePair<string, InventorySlot> kvp in package)
        {
            Debug.Log(kvp.Key);
        }
    }

	/// <summary>
	/// Unknown IDs leave the current choice unchanged.
	/// </summary>
	static void ChooseInventoryItem(string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra){
		if (package.ContainsKey (paramString)) {
			currChosenItem = paramString;
		}
	}

}
