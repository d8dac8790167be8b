// Engine stand-in (written for this project): audio sources and clips hold what the scripts set; nothing is heard.
// Starting, pausing and stopping a source's clip is reported, so a player can see the music state.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get { return 1f; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public int priority = 128;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] bool m_Playing;
        [NonSerialized] public AudioClip lastOneShot;

        public bool isPlaying { get { return m_Playing && isActiveAndEnabled; } }

        internal override void EngineEnable() { if (playOnAwake && clip != null && !m_Playing) Play(); }
        internal override void EngineDisable() { m_Playing = false; }

        void Report(string what) { if (clip != null) Console.WriteLine("[audio] " + name + " " + what + " " + clip.name); }
        public void Play() { m_Playing = true; Report("plays"); }
        public void Pause() { if (m_Playing) { m_Playing = false; Report("pauses"); } }
        public void UnPause() { if (!m_Playing && clip != null) { m_Playing = true; Report("resumes"); } }
        public void Stop() { if (m_Playing) { m_Playing = false; Report("stops"); } }
        public void PlayOneShot(AudioClip c) { lastOneShot = c; }
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }
    }
}
