/*
 * Plays the assigned clip once when an SS event arrives, at a Vector3 passed as the first extra
 * parameter or else at this object's position.
 */
using UnityEngine;

public class EventToAudio : SS.EventListener {
	public AudioClip audioClip;

	protected override void OnEvent (string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra) {
        base.OnEvent();

        if (audioClip == null) {
            return;
        }

        // Only an exact Vector3 is used as the position; any other first extra parameter falls
        // back to the transform position.
        if (paramExtra != null && paramExtra.Length > 0 && paramExtra[0].GetType() == typeof(Vector3)) {
            AudioSource.PlayClipAtPoint(audioClip, (Vector3)paramExtra[0]);
            return;
        }

        AudioSource.PlayClipAtPoint(audioClip, transform.position);
	}
}
