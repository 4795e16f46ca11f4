/*
 * Tags an object with an item ID that MatchSystem reads when an InteractiveItem is an event's
 * source.
 */
using UnityEngine;

public class InteractiveItem : MonoBehaviour {
	public string itemID;
}
