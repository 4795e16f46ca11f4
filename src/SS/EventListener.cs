using UnityEngine;

namespace SS {
	/// <summary>
	/// Base of the components that act on one event: it hears eventID both broadcast and sent to its
	/// own object, and passes it on only while enabled.
	/// </summary>
	public class EventListener : MonoBehaviour {
		public string eventID;

		void Awake() {
			EventManager.AddEventListener(eventID, Receive);
			EventManager.AddEventListener(eventID, Receive, gameObject);
		}

		void OnDestroy() {
			EventManager.RemoveEventListener(eventID, Receive);
			EventManager.RemoveEventListener(eventID, Receive, gameObject);
		}

		void Receive(string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra) {
			if (enabled) {
				OnEvent(eventID, origSrc, paramBool, paramString, ref paramRef, paramExtra);
			}
		}

		protected virtual void OnEvent(string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra) {
			OnEvent();
		}

		/// <summary>
		/// Hook that the full OnEvent calls; listeners call it before their own work.
		/// </summary>
		protected virtual void OnEvent() {
		}
	}
}
