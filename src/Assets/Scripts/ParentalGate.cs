/*
 * Runs a tap challenge that must be passed before an action goes ahead. Show stores the reason and
 * success callback, picks a random color and tap count, writes localized instructions and opens
 * the window through the base class. Each OnLockTap on the chosen color lowers the count and fills
 * that lock's progress image, while a wrong color resets the count and every fill. When the count
 * reaches zero, taps are locked, success is posted to analytics, the window closes and the
 * callback runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ZenraNia;

public class ParentalGate : PopupUIManagerWindowBase {

	public CanvasGroup parentalGateCanvasGroup;
	public Text instructionsLabel;
	public Image pinkButtonProgress;
	public Image yellowButtonProgress;
	public Image greenButtonProgress;

	System.Action onParentalGateSuccess;
	string parentalGateReason;

	/// <summary>
	/// These spellings must match the strings passed to OnLockTap and compared in SetText and
	/// HighlightLock.
	/// </summary>
	string[] colors = {"Pink", "Yellow", "Green"};
	string selectedColor;
	int remainingTaps;
	int originalRemainingTaps;
	bool parentalGateSucceeded;

	/// <summary>
	/// One row per language in the order English, Spanish, Portuguese; columns follow the order of
	/// colors.
	/// </summary>
	string [,] ColorsText = {
		{"pink", "yellow", "green"},
		{"rosa", "amarillo", "verde"},
		{"rosa", "amarelo", "verde"},
	};
	/// <summary>
	/// Fragments joined around the color word and tap count; Spanish and Portuguese place the color
	/// after the lock word, English before it.
	/// </summary>
	string [,] InstructionsText = {
		{"Tap the ", " lock ", " times", " to continue"},
		{"Pulsa el candado ", " ", " veces", " para continuar"},
		{"Toque o cadeado ", " ", " vezes", " para continuar"},
	};

	public void Show (string parentalGateReason, System.Action onParentalGateSuccess) {
		this.parentalGateReason = parentalGateReason;
		this.onParentalGateSuccess = onParentalGateSuccess;
		pinkButtonProgress.fillAmount = yellowButtonProgress.fillAmount = greenButtonProgress.fillAmount = 0;
		SetChallenge();
		SetText();
		// Base Show registers the popup and enables taps without its own sound, since the
		// coroutine below plays the open clip.
		Show(false, 0);
		StartCoroutine(PlayOpenWindowClip(0));
    }

    IEnumerator PlayOpenWindowClip (float waitTime) {
		yield return new WaitForSeconds(waitTime);
        Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<UIController>.instance.openWindowClip, SoundKitChannel.SFX_CHANNEL);
    }

	void SetChallenge () {
		selectedColor = colors[Random.Range(0, colors.Length)];
		// Integer Random.Range excludes its upper bound, so the challenge is 3 or 4 taps.
		remainingTaps = Random.Range(3, 5);
		originalRemainingTaps = remainingTaps;
	}

	void SetText () {
		int colorNumber = 0;
		// Stays 0 for any other language, falling back to the English row.
		int languageIndex = 0;
		SupportedLanguage language = Singleton<GameManager>.instance.languageKit.GetLanguage ();
		if (language == SupportedLanguage.English) {
			languageIndex = 0;
		} else if (language == SupportedLanguage.Spanish) {
			languageIndex = 1;
		} else if (language == SupportedLanguage.Portuguese) {
			languageIndex = 2;
		}

		if (selectedColor == "Pink") {
			colorNumber = 0;
		} else if (selectedColor == "Yellow") {
			colorNumber = 1;
		} else if (selectedColor == "Green") {
			colorNumber = 2;
		}
		// For English, Pink and 3 taps this yields "Tap the <color=#9f6cfa>pink lock 3
		// times</color> to continue".
		instructionsLabel.text = InstructionsText[languageIndex, 0] + "<color=#9f6cfa>" + ColorsText[languageIndex, colorNumber] + InstructionsText[languageIndex, 1] + originalRemainingTaps.ToString() + InstructionsText[languageIndex, 2] + "</color>" + InstructionsText[languageIndex, 3];
	}

	public void OnCloseButtonTap () {
		if (!isTapAllowed) {
            return;
        }
		// Blocking taps first keeps a second tap from closing or posting again; Close(false) skips
		// the base sound because the clip is played here.
		isTapAllowed = false;
		Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<UIController>.instance.closeWindowClip, SoundKitChannel.SFX_CHANNEL);
		Singleton<GameManager>.instance.analyticsKit.Post("ParentalGateClosedByUser", new Dictionary<string, object> {
			{ "GateReason", parentalGateReason }
		});
		Close(false);
	}

	public void OnLockTap (string lockColor) {
		if (!isTapAllowed) {
            return;
        }
		if (lockColor == selectedColor) {
			remainingTaps --;
			// Runs before HighlightLock so the final tap still animates its lock to full.
			CheckIfParentalGateSucceeded();
			HighlightLock(lockColor);
			Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<UIController>.instance.parentalGateRightButtonClip, SoundKitChannel.SFX_CHANNEL);
		} else {
			pinkButtonProgress.DOKill();
			yellowButtonProgress.DOKill();
			greenButtonProgress.DOKill();
			pinkButtonProgress.DOFillAmount(0, 0.3f).SetEase(Ease.InOutQuad);
			yellowButtonProgress.DOFillAmount(0, 0.3f).SetEase(Ease.InOutQuad);
			greenButtonProgress.DOFillAmount(0, 0.3f).SetEase(Ease.InOutQuad);
			// Any wrong lock restarts the whole count, not just one step.
			remainingTaps = originalRemainingTaps;
			Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<UIController>.instance.parentalGateWrongButtonClip, SoundKitChannel.SFX_CHANNEL);
		}
	}

	void HighlightLock (string lockColor) {
		// Share of required taps done, e.g. 4 required and 3 remaining gives 0.25, and 0 remaining
		// gives 1.
		float amount = (originalRemainingTaps - remainingTaps) * (1f / originalRemainingTaps);
		if (lockColor == "Pink") {
			pinkButtonProgress.DOKill();
			pinkButtonProgress.DOFillAmount(amount, 0.3f).SetEase(Ease.InOutQuad);
		} else if (lockColor == "Yellow") {
			yellowButtonProgress.DOKill();
			yellowButtonProgress.DOFillAmount(amount, 0.3f).SetEase(Ease.InOutQuad);
		} else if (lockColor == "Green") {
			greenButtonProgress.DOKill();
			greenButtonProgress.DOFillAmount(amount, 0.3f).SetEase(Ease.InOutQuad);
		}
	}

	void CheckIfParentalGateSucceeded () {
		if (remainingTaps <= 0) {
			isTapAllowed = false;
			Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<UIController>.instance.parentalGateSuccessClip, SoundKitChannel.SFX_CHANNEL);
			Singleton<GameManager>.instance.analyticsKit.Post("ParentalGateSuccess", new Dictionary<string, object> {
				{ "GateReason", parentalGateReason }
			});
			parentalGateSucceeded = true;
			// The window starts closing after 0.4 seconds, closing other popups too, and the
			// success callback runs 0.1 seconds later.
			DOTween.Sequence().AppendInterval(0.4f)
				.AppendCallback(delegate {
					Close(false, 0, parentalGateSucceeded);
				})
				.AppendInterval(0.1f)
				.AppendCallback(delegate {
					onParentalGateSuccess();
				});
		}
	}
}
