/*
 * Plays clips on new AudioSource components that it adds to its own GameObject, muting each one by
 * its channel and the saved sound or music preference. PlayClip creates a source, records its
 * channel and marks it as given out this frame. Update destroys sources that have stopped, are not
 * looping and were not given out since the last Update. The toggles flip a preference, save it to
 * PlayerPrefs as text and reapply the mutes to every live source. The music toggle also raises
 * onMusicPreferenceChanged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenraNia
{
    public class SoundKit : MonoBehaviour
    {
        public bool debugSoundKit = false;

        /// <summary>
        /// These defaults hold only until Awake, which overwrites both from PlayerPrefs.
        /// </summary>
        bool soundPreference = true;
        bool musicPreference = true;

        List<AudioSource> audioSources = new List<AudioSource>();
        Dictionary<AudioSource, SoundKitChannel> audioSourceChannels = new Dictionary<AudioSource, SoundKitChannel>();
        /// <summary>
        /// A source played since the last Update survives that sweep even when isPlaying is false,
        /// for example when clip is null and Play starts nothing. It is destroyed one Update later.
        /// </summary>
        List<AudioSource> audioSourcesGivenThisFrame = new List<AudioSource>();

        public System.Action<bool> onMusicPreferenceChanged;

        public AudioSource PlayClip(AudioClip clip, SoundKitChannel channel = SoundKitChannel.SFX_CHANNEL)
        {
            AudioSource audioSource = GetFreeAudioSource();
            audioSourceChannels[audioSource] = channel;
            audioSourcesGivenThisFrame.Add(audioSource);

            audioSource.clip = clip;
            audioSource.volume = 1.0f;
            audioSource.loop = false;
            // Mute is set once here from the current preference. Later toggles reach this source
            // only through ApplyPreferences.
            audioSource.mute = IsChannelMuted(channel);
            audioSource.Play();

            if (debugSoundKit)
                Debug.Log("<color=green>Sound Kit Event: Playing " + (clip != null ? clip.name : "no clip") + " on " + channel.ToString() + "</color>");

            return audioSource;
        }

        public bool GetSoundPreference()
        {
            return soundPreference;
        }

        public bool GetMusicPreference()
        {
            return musicPreference;
        }

        public void ToggleSoundPreference()
        {
            soundPreference = !soundPreference;
            PlayerPrefs.SetString("SoundPreference", soundPreference.ToString());
            ApplyPreferences();

            if (debugSoundKit)
                Debug.Log("<color=green>Sound Preference Event: Now is " + (soundPreference ? "On" : "Off") + "</color>");
        }

        public void ToggleMusicPreference()
        {
            musicPreference = !musicPreference;
            PlayerPrefs.SetString("MusicPreference", musicPreference.ToString());
            ApplyPreferences();

            if (onMusicPreferenceChanged != null)
                onMusicPreferenceChanged(musicPreference);

            if (debugSoundKit)
                Debug.Log("<color=green>Music Preference Event: Now is " + (musicPreference ? "On" : "Off") + "</color>");
        }

        AudioSource GetFreeAudioSource()
        {
            // Every call adds a fresh component. No source is reused.
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();
            audioSources.Add(audioSource);
            return audioSource;
        }

        bool IsChannelMuted(SoundKitChannel channel)
        {
            if (channel == SoundKitChannel.MUSIC_CHANNEL)
                return !musicPreference;

            return !soundPreference;
        }

        void ApplyPreferences()
        {
            for (int i = 0; i < audioSources.Count; i++)
            {
                // Each listed source has a channel entry, because PlayClip sets both and Update
                // removes both together; otherwise this lookup would throw.
                audioSources[i].mute = IsChannelMuted(audioSourceChannels[audioSources[i]]);
            }
        }

        void Awake()
        {
            // Only the exact text that false.ToString gives turns a preference off, so a missing
            // key reads as on.
            soundPreference = PlayerPrefs.GetString("SoundPreference") != false.ToString();
            musicPreference = PlayerPrefs.GetString("MusicPreference") != false.ToString();
        }

        void Update()
        {
            // A finished source is destroyed, never handed out again: a caller still holding it finds it null
            for (int i = audioSources.Count - 1; i >= 0; i--)
            {
                AudioSource audioSource = audioSources[i];
                if (audioSource.isPlaying || audioSource.loop || audioSourcesGivenThisFrame.Contains(audioSource))
                    continue;

                audioSources.RemoveAt(i);
                audioSourceChannels.Remove(audioSource);
                Destroy(audioSource);
            }

            // Cleared after the sweep, so the protection lasts for one Update.
            audioSourcesGivenThisFrame.Clear();
        }
    }
}
