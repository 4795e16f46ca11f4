using UnityEngine;

namespace SS {
	/// <summary>
	/// The events a component fires: each entry is sent to its target object when one is set, and
	/// broadcast otherwise.
	/// </summary>
	[System.Serializable]
	public class EventArray {
		[System.Serializable]
		public class EventEntry {
			public string eventID;
			public GameObject target;
			public bool paramBool = true;
			public string paramString;
		}

		public EventEntry[] events;

		/// <summary>
		/// Fires the entries in order; entries with no event ID are skipped.
		/// </summary>
		public void Broadcast(Object origSrc) {
			if (events == null) {
				return;
			}
			foreach (EventEntry entry in events) {
				if (entry == null || string.IsNullOrEmpty(entry.eventID)) {
					continue;
				}
				object paramRef = null;
				if ((object)entry.target != null) {
					EventManager.SendObjectEvent(entry.target, entry.eventID, origSrc, entry.paramBool, entry.paramString, ref paramRef);
				}
				else {
					EventManager.Broadcast(entry.eventID, origSrc, entry.paramBool, entry.paramString, ref paramRef);
				}
			}
		}
	}
}
