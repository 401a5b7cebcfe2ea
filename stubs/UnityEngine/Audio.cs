// Stand-in for the Unity engine, written from this project's calls: AudioClip and AudioSource. Nothing is heard;
// a source reports playing until its clip's length of scaled time has passed, unless it loops.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool m_Playing;
        double m_Start;

        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        float m_Volume = 1f;
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }

        public AudioClip clip
        {
            get => m_Clip;
            set { if (value != m_Clip) { m_Clip = value; m_Playing = false; } }
        }

        double Elapsed => Engine.time - m_Start;

        public bool isPlaying
        {
            get
            {
                if (destroyed || !isActiveAndEnabled) return false;
                if (!m_Playing) return false;
                if (m_Clip == null) { m_Playing = false; return false; }
                if (!loop && Elapsed >= m_Clip.length) m_Playing = false;
                return m_Playing;
            }
        }

        public void Play()
        {
            if (m_Clip == null || !isActiveAndEnabled) return;
            m_Playing = true; m_Start = Engine.time;
        }
        public void Stop() => m_Playing = false;

        internal override void OnEngineEnable() { if (playOnAwake && m_Clip != null) Play(); }
        internal override void OnEngineDisable() => Stop();
    }
}
