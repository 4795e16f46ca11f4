/*
 * Disables colliders under named locks held in one static dictionary of flag sets per collider.
 * Lock adds the flag and turns the collider off, and Unlock removes the flag and turns it back on
 * only once its set is empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns colliders off under named flags; a collider comes back on only when every flag that
/// locked it has been unlocked.
/// </summary>
public static class ColliderLocker {
	/// <summary>
	/// A collider that was never locked has no entry here, so Unlock leaves it untouched.
	/// </summary>
	static Dictionary<Collider, StringFlag> lockedColliders = new Dictionary<Collider, StringFlag>();

	public static void Lock(GameObject obj, string flag, bool recursive) {
		foreach (Collider collider in GetColliders(obj, recursive)) {
			StringFlag flags;
			if (!lockedColliders.TryGetValue(collider, out flags)) {
				flags = new StringFlag();
				lockedColliders.Add(collider, flags);
			}
			// Flags are a set, so locking twice with the same flag still needs only one unlock.
			flags.AddFlag(flag);
			collider.enabled = false;
		}
	}

	public static void Unlock(GameObject obj, string flag, bool recursive) {
		foreach (Collider collider in GetColliders(obj, recursive)) {
			StringFlag flags;
			if (lockedColliders.TryGetValue(collider, out flags)) {
				flags.RemoveFlag(flag);
				if (flags.IsEmpty()) {
					lockedColliders.Remove(collider);
					collider.enabled = true;
				}
			}
		}
	}

	static Collider[] GetColliders(GameObject obj, bool recursive) {
		if (obj == null) {
			return new Collider[0];
		}
		// With recursive set, the true argument also takes colliders on inactive children.
		return recursive ? obj.GetComponentsInChildren<Collider>(true) : obj.GetComponents<Collider>();
	}
}
