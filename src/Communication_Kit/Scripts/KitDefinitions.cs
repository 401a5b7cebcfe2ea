/*
 * Sound channels for music, effects and voice, and the languages the kit lists as supported.
 */
using UnityEngine;

namespace ZenraNia {
	public enum SoundKitChannel {
		MUSIC_CHANNEL,
		SFX_CHANNEL,
		VOICE_CHANNEL
	}

	public enum SupportedLanguage {
		English,
		Spanish,
		Portuguese,
		Russian,
		French,
		Italian,
		German,
		Swedish,
		Korean,
		Japanese,
		Chinese
	}
}
