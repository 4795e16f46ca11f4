/*
 * On an SS event, cross-fades the target Animation to a state already registered under clipName,
 * or else registers the assigned clip under its own name and cross-fades to it; without a target
 * nothing happens.
 */
using UnityEngine;

public class EventToAnim : SS.EventListener {
	public Animation targetAnim;

	public string clipName;
	
	public AnimationClip clip;

	protected override void OnEvent (string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra) {
        if (targetAnim == null) {
            return;
        }

		if (clipName != null) {
            // The indexer gives null for a name with no state, so an unknown clipName falls
            // through to the clip field.
            if (targetAnim[clipName] != null)
            {
                targetAnim.CrossFade(clipName);
                return;
            }
        }
        
        if (clip != null)
        {
            targetAnim.AddClip(clip, clip.name);

            targetAnim.CrossFade(clip.name);
        }
	}
}
