/*
 * Spins an object about an axis while the incoming event's bool is true, and broadcasts doEvent
 * each time the accumulated angle crosses rotationAngleGap. The event handler only sets the
 * playing flag and starts or stops the optional audio, and Update does the motion each frame.
 * curGap holds the angle turned since the last gap boundary. Rotate, Forward and Back all share
 * it, so stopping continues from that partial progress.
 */
using UnityEngine;
using SS;

public class ContinuousRotationToEvent : EventListener
{
    public GameObject rotationObject;
    public Vector3 rotationAxis;
    public float rotationAngleVelocity;
    public float rotationAngleGap;
    public EventArray doEvent;
    public AudioSource audio;

    private bool playingRotation;
    private float curGap;

    protected override void OnEvent(string eventID, UnityEngine.Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra)
    {
        playingRotation = paramBool;
        if (audio != null)
        {
            if (playingRotation)
            {
                audio.Play();
            }
            else
            {
                audio.Stop();
            }
        }
    }

    void Update()
    {
        if (!enabled)
        {
            return;
        }
        if (rotationObject == null)
        {
            return;
        }
        if (!playingRotation)
        {
            // When stopped mid-gap, past the halfway point it finishes to the next gap, and
            // otherwise it rewinds to 0. With a gap of 90, 50 goes forward and 30 goes back.
            // A gap of 0 has nothing to finish or rewind, so it just stops.
            if (Mathf.Abs(rotationAngleGap) > 0f && curGap >= Mathf.Abs(rotationAngleGap) * 0.5f)
            {
                Forward();
            }
            else if (Mathf.Abs(rotationAngleGap) > 0f && curGap > 0f)
            {
                Back();
            }
        }
        else
        {
            Rotate();
        }
    }

    void Forward()
    {
        float dangle = rotationAngleVelocity * Time.deltaTime;
        curGap += Mathf.Abs(dangle);
        if (curGap > Mathf.Abs(rotationAngleGap))
        {
            // The overshoot past the gap is trimmed from the step so the object lands exactly on
            // the boundary; for example, with a gap of 90, curGap at 85 and a step of 10, curGap
            // reaches 95 and the step is cut to 5.
            dangle = dangle < 0 ? dangle + (curGap - Mathf.Abs(rotationAngleGap)) : dangle - (curGap - Mathf.Abs(rotationAngleGap));
            curGap = 0;
            doEvent.Broadcast(this);
        }
        rotationObject.transform.rotation = rotationObject.transform.rotation * Quaternion.AngleAxis(dangle, rotationAxis);
    }

    void Back()
    {
        float dangle = -rotationAngleVelocity * Time.deltaTime;
        curGap -= Mathf.Abs(dangle);
        if (curGap < 0f)
        {
            // The step is reduced by how far curGap went below zero, so the object stops exactly
            // at the previous boundary.
            dangle = dangle < 0 ? dangle + Mathf.Abs(curGap) : dangle - Mathf.Abs(curGap);
            curGap = 0f;
        }
        rotationObject.transform.rotation = rotationObject.transform.rotation * Quaternion.AngleAxis(dangle, rotationAxis);
    }

    void Rotate()
    {
        float dangle = rotationAngleVelocity * Time.deltaTime;
        curGap += Mathf.Abs(dangle);
        rotationObject.transform.rotation = rotationObject.transform.rotation * Quaternion.AngleAxis(dangle, rotationAxis);
        if (Mathf.Abs(rotationAngleGap) > 0f && curGap >= Mathf.Abs(rotationAngleGap))
        {
            // Subtracting the gap instead of zeroing keeps the leftover angle, so later boundaries
            // stay one gap apart. A step that spans several gaps still broadcasts only once in
            // this frame.
            curGap -= Mathf.Abs(rotationAngleGap);
            doEvent.Broadcast(this);
        }
    }
}
