// Stand-ins for the two outside VR SDKs the scripts use: the Cardboard SDK (Cardboard.SDK.VRModeEnabled)
// and the OpenDive head-tracking SDK (OpenDiveSensor.autoFullscreen). They only keep the switches.
public class Cardboard
{
    public static readonly Cardboard SDK = new Cardboard();
    public bool VRModeEnabled;
}

public class OpenDiveSensor
{
    public static bool autoFullscreen;
}
