/*
 * Shared show and hide behavior for popup windows: Show and Close report to UIController, switch
 * whether taps are accepted, optionally play a sound, then animate the CanvasGroup fade and the
 * scale.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;

public class PopupUIManagerWindowBase : MonoBehaviour {

	CanvasGroup canvasGroup;
	protected bool isTapAllowed;

	public void Show (bool playSound = true, float delay = 0f) {
	    Singleton<UIController> .instance.OnPopupShowed(this);
        isTapAllowed = true;
        if (playSound) {
            Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<UIController>.instance.openWindowClip, SoundKitChannel.SFX_CHANNEL);
        }
        UnHide(delay);
    }

	public void Close (bool playSound = true, float delay = 0f, bool closeOthers = false) {
        Singleton<UIController> .instance.OnPopupClosed(this, closeOthers);
        isTapAllowed = false;
        if (playSound) {
            Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<UIController>.instance.closeWindowClip, SoundKitChannel.SFX_CHANNEL);
        }
        Hide(delay);
    }

	public void Hide (float delay = 0f) {
		// Starts from fully visible and full size, then fades out in 0.1 s while shrinking to 0.9
		// over 0.3 s; the object is deactivated when the fade ends.
		canvasGroup.alpha = 1;
		transform.localScale = Vector3.one;
		canvasGroup.DOFade (0, 0.1f).SetEase(Ease.OutQuad).SetDelay(delay).OnComplete(delegate {
			gameObject.SetActive(false);
		});
		transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.3f).SetDelay(delay).SetEase(Ease.OutExpo);
    }

	public void UnHide (float delay = 0f) {
		// Activating first runs OnEnable, which caches the CanvasGroup used just below, and
		// killing running tweens stops a pending Hide from deactivating the object.
		gameObject.SetActive(true);
		canvasGroup.DOKill();
		transform.DOKill();
		canvasGroup.alpha = 0;
		transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		canvasGroup.DOFade (1, 0.1f).SetDelay(delay).SetEase(Ease.OutQuad);
		transform.DOScale(new Vector3(1, 1, 1), 0.3f).SetDelay(delay).SetEase(Ease.OutExpo);
    }

	void OnEnable () {
		canvasGroup = GetComponent<CanvasGroup>();
    }
}
