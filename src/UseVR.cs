/*
 * Switches a camera rig between two eye cameras and one centre camera when enabled, from an
 * application-wide flag that any instance sets from the UseVR event. The flag also sets the
 * Cardboard SDK's VR mode, and the withVR and withoutVR lists are shown or hidden to match.
 * Changing the flag does not touch rigs already enabled; they follow it the next time OnEnable
 * runs.
 */
using UnityEngine;

public class UseVR : MonoBehaviour {
	//defined per UseableCamera
	public Camera camCenter;
	public Camera camLeft;
	public Camera camRight;

	public GameObject[] withoutVR;
	public GameObject[] withVR;
	
	//Defined per Application
	static bool internalUseVR = false;

	/// <summary>
	/// Static, so one value is shared by every instance and by VRModeManager.
	/// </summary>
	public static bool useVR {
		get {
			return internalUseVR;
		}
		set {
			internalUseVR = value;
		}
	}

	void Awake() {
        SS.EventManager.AddEventListener("UseVR", OnEvent);
    }

	void OnDestroy() {
        SS.EventManager.RemoveEventListener("UseVR", OnEvent);
    }

	public void OnEvent(string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra){
		useVR = paramBool;
	}

	/// <summary>
	/// Null cameras are ignored, so a rig may leave any of the three unset.
	/// </summary>
	void Enable(Camera cam, bool enable) {
		if (cam != null) {
			cam.enabled = enable;
		}
	}

	void OnEnable() {

		Cardboard.SDK.VRModeEnabled = internalUseVR;

		// VR on: the eye cameras run, the centre one stops, withoutVR objects hide and withVR
		// objects show; the else branch mirrors this, and null elements are skipped.
		if (UseVR.useVR == true) {
			Enable(camLeft, true);
			Enable(camRight, true);
			Enable(camCenter, false);

			if (withoutVR != null) {
				for(int i = 0; i < withoutVR.Length; i ++) {
					GameObject go = withoutVR[i];
					if(go != null) {
						go.SetActive(false);
					}
				}
			}

			if (withVR != null) {
				for(int i = 0; i < withVR.Length; i ++) {
					GameObject go = withVR[i];
					if(go != null) {
						go.SetActive(true);
					}
				}
			}
		}
		else {
			Enable(camLeft, false);
			Enable(camRight, false);
			Enable(camCenter, true);

			if (withoutVR != null) {
				for(int i = 0; i < withoutVR.Length; i ++) {
					GameObject go = withoutVR[i];
					if(go != null) {
						go.SetActive(true);
					}
				}
			}
			
			if (withVR != null) {
				for(int i = 0; i < withVR.Length; i ++) {
					GameObject go = withVR[i];
					if(go != null) {
						go.SetActive(false);
					}
				}
			}
		}
	}
}
