/*
 * After each scene load, turns the Cardboard SDK's VR mode off in Entry and MainMenu and sets it
 * from UseVR.useVR in LookHere and Stage01, leaving other scenes unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class VRModeManager : MonoBehaviour {
	static Dictionary<string, int> v;

    void OnLevelWasLoaded(int level)
    {
		switch (Application.loadedLevelName) {
		case "Entry":
		case "MainMenu":
			Cardboard.SDK.VRModeEnabled = false;
			break;
		case "LookHere":
			Cardboard.SDK.VRModeEnabled = UseVR.useVR;
			break;
		case "Stage01":
			Cardboard.SDK.VRModeEnabled = UseVR.useVR;
			break;
		default:
			break;
		}
    }
}
