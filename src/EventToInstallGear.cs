/*
 * On each event, activates the first inactive gear in array order, and activating the last element
 * also broadcasts allInstalledEvent. Once every gear is active, further events do nothing.
 */
using UnityEngine;
using SS;

public class EventToInstallGear : EventListener
{
    public GameObject[] gears;
    public EventArray allInstalledEvent;

    protected override void OnEvent(string eventID, UnityEngine.Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra)
    {
        for (int i = 0; i < gears.Length; ++i)
        {
            if (gears[i].activeSelf)
            {
                continue;
            }
            gears[i].SetActive(true);
            if (i == gears.Length - 1)
            {
                allInstalledEvent.Broadcast(this);
            }
            break;
        }
    }
}
