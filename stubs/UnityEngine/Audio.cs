// Stand-in for the Unity engine API: audio holds its values (no sound is output); a source plays
// for its clip's length.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom,
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>Host side: a named clip of a given length (no samples).</summary>
        public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
    }

    public class AudioListener : Behaviour
    {
        private static float volumeValue = 1;

        public static float volume { get { return volumeValue; } set { volumeValue = value; } }
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        [SerializeField]
        private float m_Volume = 1;
        [SerializeField]
        private bool m_Loop;
        [SerializeField]
        private bool m_PlayOnAwake = true;
        private float startedAt = -1;
        private float playLength;
        private bool paused;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        /// <summary>
        /// pitch starts at 0 in this stub, unlike Unity, where a new source has pitch 1; here it
        /// does not change how long a clip plays.
        /// </summary>
        public float pitch { get; set; }
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public float reverbZoneMix { get; set; }
        public float dopplerLevel { get; set; }
        public float spread { get; set; }
        public int priority { get; set; }
        public float minDistance { get; set; }
        public float maxDistance { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }
        public float time { get { return isPlaying ? Time.unscaledTime - startedAt : 0; } set { startedAt = Time.unscaledTime - value; } }

        public bool isPlaying
        {
            get { return startedAt >= 0 && !paused && (m_Loop || Time.unscaledTime - startedAt < playLength); }
        }

        public void Play()
        {
            startedAt = Time.unscaledTime;
            playLength = m_Clip == null ? 0 : m_Clip.length;
            paused = false;
        }
        /// <summary>
        /// The delay is ignored and the clip starts at once, unlike Unity, which holds the start
        /// back by that many samples.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            startedAt = Time.unscaledTime;
            playLength = c == null ? 0 : c.length;
            paused = false;
        }
        public void Stop() { startedAt = -1; }

        /// <summary>As in Unity: a temporary object at the point plays the clip, then goes.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(go, clip == null ? 0 : clip.length);
        }
        public void Pause() { paused = true; }
        /// <summary>As in Unity: resumes a paused source; one that was not paused stays as it is.</summary>
        public void UnPause() { paused = false; }
    }
}
