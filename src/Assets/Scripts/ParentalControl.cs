/*
 * Runs the parental settings window. Show sets the sound and music switches to match the stored
 * preferences, then opens the window. Each tap handler returns early when the inherited
 * isTapAllowed is false. Otherwise the handler plays a click, posts an analytics event, then
 * toggles a setting, opens an external page or restores purchases. SetKnob animates a switch's
 * color and knob position to show its on or off state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZenraNia;

public class ParentalControl : PopupUIManagerWindowBase {

    [Header("Canvas Group")]
    public CanvasGroup parentalControlCanvasGroup;
	[Header("Sound Knob")]
    public Image soundPreferenceBackground;
	public RectTransform soundPreferenceKnob;
	[Header("Music Knob")]
    public Image musicPreferenceBackground;
	public RectTransform musicPreferenceKnob;

	/// <summary>
	/// Knob background color when on is fully opaque; when off it is white at about 20% alpha.
	/// </summary>
	Color activeKnobColor = new Color (0.404f, 0.898f, 0.270f, 1);
	Color inactiveKnobColor = new Color (1, 1, 1, 0.196f);

    public void Show () {
        SetKnob(soundPreferenceBackground, soundPreferenceKnob, Singleton<GameManager>.instance.soundKit.GetSoundPreference());
        SetKnob(musicPreferenceBackground, musicPreferenceKnob, Singleton<GameManager>.instance.soundKit.GetMusicPreference());
        Show(true, 0);
    }

	public void OnTapCloseButton () {
        Close();
	}

	/// <summary>
	/// The language switches through languageKit; this class keeps no language state of its own.
	/// </summary>
	public void OnTapLanguageButton () {
        if (!isTapAllowed) {
			return;
		}
		Singleton<GameManager>.instance.soundKit.PlayClip (Singleton<UIController>.instance.genericButton, SoundKitChannel.SFX_CHANNEL);

		Singleton<GameManager>.instance.analyticsKit.Post("ParentalControl_LanguageButton");
		Singleton<GameManager>.instance.languageKit.ToggleLanguage();
    }

    /// <summary>
    /// The store link is built from appDefinition.appID. On platforms other than iPhone and
    /// Android, no page opens.
    /// </summary>
    public void OnTapRateButton () {
        if (!isTapAllowed) {
			return;
		}
		Singleton<GameManager>.instance.analyticsKit.Post("ParentalControl_RateButton");
		Singleton<GameManager>.instance.soundKit.PlayClip (Singleton<UIController>.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL("https://itunes.apple.com/app/apple-store/id" + Singleton<GameManager>.instance.appDefinition.appID);
		} else if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL("market://details?id=" + Singleton<GameManager>.instance.appDefinition.appID);
		}
    }

    /// <summary>
    /// A language query is added only for Spanish and Portuguese; every other language opens the
    /// bare support page.
    /// </summary>
    public void OnContactButtonTap () {
        if (!isTapAllowed) {
            return;
        }
		Singleton<GameManager>.instance.soundKit.PlayClip (Singleton<UIController>.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
		Singleton<GameManager>.instance.analyticsKit.Post("ParentalControl_ContactButton");
		Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<UIController>.instance.openWindowClip, SoundKitChannel.SFX_CHANNEL);
		string parameter = string.Empty;
		if (Singleton<GameManager>.instance.languageKit.GetLanguage () == SupportedLanguage.Spanish) {
			parameter = "?lang=es";
		} else if (Singleton<GameManager>.instance.languageKit.GetLanguage () == SupportedLanguage.Portuguese) {
			parameter = "?lang=br";
		}
		Application.OpenURL("https://www.studio-site.example/support" + parameter);
    }

    public void OnNewsletterButtonTap () {
        if (!isTapAllowed) {
			return;
		}
		Singleton<GameManager>.instance.soundKit.PlayClip (Singleton<UIController>.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
		Singleton<GameManager>.instance.analyticsKit.Post("ParentalControl_NewsletterButton");
		Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<UIController>.instance.openWindowClip, SoundKitChannel.SFX_CHANNEL);
		Application.OpenURL("http://studio-site.example/newsletter");
    }

	public void OnTapSoundButton () {
		if (!isTapAllowed) {
            return;
        }
		Singleton<GameManager>.instance.analyticsKit.Post("ParentalControl_SoundButton");
		// The preference is toggled first, then read back for SetKnob, so the switch reflects the
		// stored value rather than an assumed one.
		Singleton<GameManager>.instance.soundKit.ToggleSoundPreference ();
		Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<UIController>.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
		SetKnob(soundPreferenceBackground, soundPreferenceKnob, Singleton<GameManager>.instance.soundKit.GetSoundPreference ());
    }

	public void OnTapMusicButton () {
		if (!isTapAllowed) {
            return;
        }
		Singleton<GameManager>.instance.analyticsKit.Post("ParentalControl_MusicButton");
		// Same sequence as the sound switch: toggle, click, then sync the knob from the stored
		// music preference.
		Singleton<GameManager>.instance.soundKit.ToggleMusicPreference ();
		Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<UIController>.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
		SetKnob(musicPreferenceBackground, musicPreferenceKnob, Singleton<GameManager>.instance.soundKit.GetMusicPreference ());
    }

	/// <summary>
	/// Opens the app profile link first, then opens the web page whenever the measured time since
	/// that call is at most one second.
	/// </summary>
	public void OnTapFacebookButton () {
        if (!isTapAllowed) {
			return;
		}
		Singleton<GameManager>.instance.soundKit.PlayClip (Singleton<UIController>.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
		Singleton<GameManager>.instance.analyticsKit.Post("ParentalControl_Facebook");
		// try to open Facebook app:
		float oldSeconds = Time.timeSinceLevelLoad;
		Application.OpenURL("fb://profile/000000000000000");
		// if after one second do not come back just open it on browser:
		if (Time.timeSinceLevelLoad - oldSeconds <= 1f) {
			Application.OpenURL("http://www.facebook.com/000000000000000");
		}
    }

    public void OnTapTwitterButton () {
        if (!isTapAllowed) {
			return;
		}
		Singleton<GameManager>.instance.soundKit.PlayClip (Singleton<UIController>.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
		Singleton<GameManager>.instance.analyticsKit.Post("ParentalControl_Twitter");
		Application.OpenURL("https://twitter.com/studiohandle");
    }

    public void OnTapYoutubeButton () {
        if (!isTapAllowed) {
			return;
		}
		Singleton<GameManager>.instance.soundKit.PlayClip (Singleton<UIController>.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
		Singleton<GameManager>.instance.analyticsKit.Post("ParentalControl_Youtube");
		Application.OpenURL("https://www.youtube.com/user/StudioChannel");
    }

	public void OnTapRestoreButton () {
		if (!isTapAllowed) {
			return;
		}
		Singleton<GameManager>.instance.soundKit.PlayClip (Singleton<UIController>.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
		Singleton<GameManager>.instance.analyticsKit.Post("ParentalControl_RestoreButton");
		// Restoring is handed entirely to storeKit; this window shows no result.
		Singleton<GameManager>.instance.storeKit.RestorePurchases();
	}

	/// <summary>
	/// Killing running tweens first lets a quick second tap start from the current color and
	/// position instead of competing with the previous animation. The knob then moves to x = +25
	/// for on or x = -25 for off over 0.3 s, with an OutBack overshoot.
	/// </summary>
	void SetKnob (Image background, RectTransform knob, bool isActive) {
        background.DOKill();
        knob.DOKill();

        if (isActive) {
            background.DOColor(activeKnobColor, 0.3f);
            knob.DOLocalMoveX(25, 0.3f).SetEase(Ease.OutBack);
        } else {
            background.DOColor(inactiveKnobColor, 0.3f);
            knob.DOLocalMoveX(-25, 0.3f).SetEase(Ease.OutBack);
        }
    }
}
