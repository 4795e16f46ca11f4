/*
 * Asset data for MatchSystem: each entry pairs a chosen item ID with a target item ID and the
 * events a match fires.
 */
using UnityEngine;

[System.Serializable]
public class MatchSystemDataEntry {
	public string matchedItem;
	public string checkedItem;

    public SS.EventArray doEvent;
}

public class MatchSystemData : ScriptableObject {
	public MatchSystemDataEntry[] matchSystemDataEntry;
}
