// Stand-in for Unity's AudioClip and AudioSource (UnityEngine): nothing is heard; the source keeps
// its settings and counts what it was asked to play.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public float length { get { return 0f; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        public int playCount { get; private set; }

        public void Play() { isPlaying = true; playCount++; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { playCount++; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { playCount++; }
    }
}
