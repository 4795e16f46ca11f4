/*
 * Routes named events to callbacks kept in two static tables: one by event ID for broadcasts, and
 * one by GameObject and then event ID for events sent to a single object. The Add and Remove
 * helpers create a list on first use and drop it once it is emptied, and an object's map goes too
 * when its last list does. Broadcast and SendObjectEvent both end in Dispatch, which threads one
 * paramRef through the listeners in order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SS {
	/// <summary>
	/// Event hub of the game. Listeners added without a target hear Broadcast; listeners added for a
	/// GameObject hear SendObjectEvent to that object.
	/// </summary>
	public static class EventManager {
		public delegate void EventCallback(string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra);

		static Dictionary<string, List<EventCallback>> broadcastListeners = new Dictionary<string, List<EventCallback>>();
		static Dictionary<GameObject, Dictionary<string, List<EventCallback>>> objectListeners = new Dictionary<GameObject, Dictionary<string, List<EventCallback>>>();

		public static void AddEventListener(string eventID, EventCallback callback) {
			Add(broadcastListeners, eventID, callback);
		}

		public static void AddEventListener(string eventID, EventCallback callback, GameObject target) {
			Dictionary<string, List<EventCallback>> map;
			if (!objectListeners.TryGetValue(target, out map)) {
				map = new Dictionary<string, List<EventCallback>>();
				objectListeners.Add(target, map);
			}
			Add(map, eventID, callback);
		}

		public static void RemoveEventListener(string eventID, EventCallback callback) {
			Remove(broadcastListeners, eventID, callback);
		}

		public static void RemoveEventListener(string eventID, EventCallback callback, GameObject target) {
			Dictionary<string, List<EventCallback>> map;
			if (objectListeners.TryGetValue(target, out map)) {
				Remove(map, eventID, callback);
				if (map.Count == 0) {
					objectListeners.Remove(target);
				}
			}
		}

		/// <summary>
		/// The paramRef value that listeners leave is dropped here; a sender that needs it calls
		/// the ref overload.
		/// </summary>
		public static void Broadcast(string eventID, Object origSrc, bool paramBool, string paramString = null) {
			object paramRef = null;
			Broadcast(eventID, origSrc, paramBool, paramString, ref paramRef);
		}

		public static void Broadcast(string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra) {
			Dispatch(broadcastListeners, eventID, origSrc, paramBool, paramString, ref paramRef, paramExtra);
		}

		public static void SendObjectEvent(GameObject target, string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra) {
			Dictionary<string, List<EventCallback>> map;
			// Casting to object checks only for a real null, which the lookup needs because a null
			// key throws; a destroyed GameObject is still looked up.
			if ((object)target != null && objectListeners.TryGetValue(target, out map)) {
				Dispatch(map, eventID, origSrc, paramBool, paramString, ref paramRef, paramExtra);
			}
		}

		static void Add(Dictionary<string, List<EventCallback>> map, string eventID, EventCallback callback) {
			List<EventCallback> list;
			if (!map.TryGetValue(eventID, out list)) {
				list = new List<EventCallback>();
				map.Add(eventID, list);
			}
			// Delegates for the same method and instance compare equal, so adding one again for an
			// ID keeps a single entry, and one Remove clears it.
			if (!list.Contains(callback)) {
				list.Add(callback);
			}
		}

		static void Remove(Dictionary<string, List<EventCallback>> map, string eventID, EventCallback callback) {
			List<EventCallback> list;
			if (map.TryGetValue(eventID, out list)) {
				list.Remove(callback);
				if (list.Count == 0) {
					map.Remove(eventID);
				}
			}
		}

		/// <summary>
		/// Calls the listeners in the order added, over a copy, so a listener may add or remove
		/// others; paramRef passes from one listener to the next and back to the sender.
		/// </summary>
		static void Dispatch(Dictionary<string, List<EventCallback>> map, string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, object[] paramExtra) {
			List<EventCallback> list;
			// A null ID would throw in the lookup, so it returns here and nothing is sent.
			if (eventID == null || !map.TryGetValue(eventID, out list)) {
				return;
			}
			if (paramExtra == null) {
				paramExtra = new object[0];
			}
			// Because the copy is taken first, a listener removed by an earlier one still runs
			// this time, and one added during the call waits for the next event.
			foreach (EventCallback callback in list.ToArray()) {
				callback(eventID, origSrc, paramBool, paramString, ref paramRef, paramExtra);
			}
		}
	}
}
