/*
 * Two components that broadcast their event array when the attached renderer stops or starts being
 * visible to any camera.
 */
using UnityEngine;
using SS;

public class BecameInvisibleToEvent : MonoBehaviour {
	public EventArray eventArray;

	void OnBecameInvisible() {
		eventArray.Broadcast (this);
	}
}

public class BecameVisibleToEvent : MonoBehaviour {
    public EventArray eventArray;

	void OnBecameVisible() {
		eventArray.Broadcast (this);
	}
}
