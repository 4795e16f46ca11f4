/*
 * Starts Unity crash reporting when the component loads, then throws an exception whenever
 * CrashForMe is called.
 */
using UnityEngine;
using UnityEngine.CrashLog;

public class ThrowMeAnException: MonoBehaviour {

    public string projectID = "YOUR_PROJECT_ID";

    void Awake()
    {
        // Awake runs before CrashForMe can be called, so reporting is already set up for the
        // thrown exception.
        CrashReporting.Init(projectID, string.Empty, string.Empty);
    }

    public void CrashForMe()
    {
        throw new System.Exception("Button press exception");
    }

}
