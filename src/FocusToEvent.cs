/*
 * Measures how long the camera stays focused on this object and broadcasts doEvent once the focus
 * time passes. The component starts disabled and listens for the camera's focus and blur events on
 * its GameObject. Focus resets the timer, enables Update and passes the focus time back through
 * paramRef, while blur disables it again.
 */
using UnityEngine;
using SS;

public class FocusToEvent : MonoBehaviour {

    public float overrideFocusTime;
    private float focusTime = 2f;

    private float focusTimer;

    public EventArray doEvent;
    public EventArray focusEvent;
    public EventArray blurEvent;

    protected virtual void Awake()
    {
        enabled = false;
        EventManager.AddEventListener("InteractiveCamera-Focus", OnFocus, gameObject);
        EventManager.AddEventListener("InteractiveCamera-Blur", OnBlur, gameObject);
    }

    void OnDestroy()
    {
        EventManager.RemoveEventListener("InteractiveCamera-Focus", OnFocus, gameObject);
        EventManager.RemoveEventListener("InteractiveCamera-Blur", OnBlur, gameObject);
    }

    protected virtual void OnFocus(string eventID, UnityEngine.Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra)
    {
        enabled = true;
        focusTimer = 0;
        paramRef = GetFocusTime();
        focusEvent.Broadcast(this);
    }

    protected virtual void OnBlur(string eventID, UnityEngine.Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra)
    {
        enabled = false;
        blurEvent.Broadcast(this);
    }

    protected virtual void DoFocus()
    {
        doEvent.Broadcast(this);
    }

    private float GetFocusTime()
    {
        // A non-positive override falls back to 2 seconds, so an override of 0 gives 2.
        return overrideFocusTime > 0f ? overrideFocusTime : focusTime;
    }

    void Update()
    {
        if (focusTimer > GetFocusTime())
        {
            DoFocus();
            // Disabling after firing means doEvent is broadcast once per focus, and a new focus
            // event restarts the count.
            enabled = false;
        }
        else
        {
            focusTimer += Time.deltaTime;
        }
    }
}
