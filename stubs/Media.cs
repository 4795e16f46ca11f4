// Stand-in for Unity's animation and audio: Animation, AnimationClip, AnimationState, AudioSource and
// AudioClip. Nothing plays; the state that the scripts ask for is kept, and PlayClipAtPoint is recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object { }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;

        /// <summary>The state of the named clip, or null when no such clip was added.</summary>
        public AnimationState this[string name]
        {
            get { AnimationState state; return name != null && states.TryGetValue(name, out state) ? state : null; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { name = newName, clip = clip };
        }

        public void CrossFade(string animation)
        {
            if (this[animation] != null) playing = animation;
        }

        public bool IsPlaying(string name) { return name != null && playing == name; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Stand-in record of each PlayClipAtPoint call.</summary>
        public static readonly List<KeyValuePair<AudioClip, Vector3>> clipsPlayedAtPoint = new List<KeyValuePair<AudioClip, Vector3>>();

        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Debug.Log("Play " + clip.name + " at " + position);
            clipsPlayedAtPoint.Add(new KeyValuePair<AudioClip, Vector3>(clip, position));
        }
    }
}
