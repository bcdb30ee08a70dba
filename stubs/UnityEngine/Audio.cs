// Stand-in for UnityEngine's AudioClip and AudioSource: no sound, only the play state and a time that runs with the frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        // host API: a silent clip of that many seconds
        public static AudioClip make(string name, float length)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.length = length;
            return c;
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return make(name, (float)lengthSamples / frequency);
        }
    }

    // a MonoBehaviour here (a Behaviour in Unity) so that it gets OnEnable/OnDisable
    public sealed class AudioSource : MonoBehaviour
    {
        static readonly List<AudioSource> playing = new List<AudioSource>();

        static AudioSource()
        {
            Player.onFrame += tick;
            Player.onReset += playing.Clear;
        }

        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f, m_Pitch = 1f, m_MaxDistance = 500f;
        [SerializeField] bool m_Loop, m_PlayOnAwake = true, m_Mute;
        bool paused;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = value < 0f ? 0f : value > 1f ? 1f : value; } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public float time { get; set; }
        public bool isPlaying { get { return !paused && playing.Contains(this); } }

        void OnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null) { Play(); }
        }

        void OnDisable()
        {
            Stop();
        }

        public void Play()
        {
            if (m_Clip == null) { return; }
            if (!paused) { time = 0f; }
            paused = false;
            if (!playing.Contains(this)) { playing.Add(this); }
        }

        public void Pause()
        {
            if (playing.Contains(this)) { paused = true; }
        }

        public void Stop()
        {
            paused = false;
            time = 0f;
            playing.Remove(this);
        }

        // a one-shot does not touch the source's own clip, time or state
        public void PlayOneShot(AudioClip clip) { }

        static void tick()
        {
            foreach (AudioSource s in playing.ToArray())
            {
                if (s == null || s.m_Clip == null) { playing.Remove(s); continue; }
                if (s.paused) { continue; }
                // Time advances by the frame time whatever the pitch; in Unity a pitch of 2 plays
                // the clip, and advances time, twice as fast.
                s.time += Time.unscaledDeltaTime;
                if (s.time >= s.m_Clip.length)
                {
                    if (s.m_Loop && s.m_Clip.length > 0f) { s.time %= s.m_Clip.length; }
                    else { s.Stop(); }
                }
            }
        }
    }
}
