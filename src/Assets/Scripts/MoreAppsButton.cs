/*
 * Shows a "more apps" button on the title screen and makes its icon wobble at intervals. Start
 * subscribes to game state changes and parks the button group off position at y = 480. Entering
 * GameTitle activates the object and starts StartAnimatingIcon, which waits for the ad bundle,
 * sets the icon sprite once, slides the group into view and starts the AnimateIcon chain. Intro
 * and Playing deactivate the object, which also stops its coroutines, so each return to the title
 * begins a fresh chain.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ZenraNia;

public class MoreAppsButton : MonoBehaviour {
    public Canvas moreAppsButtonCanvas;
	public RectTransform moreAppsButtonGroup;
    public RectTransform iconTransform;
    public Image iconImage;
    /// <summary>
    /// Duration of each wobble step, in seconds; AnimateIcon's delays are multiples of it.
    /// </summary>
    float timeInterval = 0.1f;
	/// <summary>
	/// Slide-in delay: 1.5 s on the first appearance, then cut to 0.2 s by StartAnimatingIcon.
	/// </summary>
	float showButtonDelay = 1.5f;

	Vector3 rotateToLeft = new 	Vector3 (0, 0, -3);
	Vector3 rotateToRight = new 	Vector3 (0, 0, 3);
	Vector3 scaleToSmall = new 	Vector3 (0.8f, 0.8f, 0.8f);
	Vector3 scaleToBig = new 	Vector3 (1.2f, 1.2f, 1.2f);

	/// <summary>
	/// Cached once in Start so that repeated yields reuse the same objects.
	/// </summary>
	WaitForSeconds animationDelay3secs;
    WaitForSeconds animationDelay5secs;

	MoreAppsUnit moreAppsUnit;
    bool isAdLoaded = false;

	/// <summary>
	/// Resets the icon's rotation and scale and places the group at the y = 480 start position used
	/// by the slide-in.
	/// </summary>
	void Start () {
        Singleton<GameManager>.instance.gameStateChanged += OnGameStateChanged;
		iconTransform.localRotation = Quaternion.Euler (Vector3.zero);
		iconTransform.localScale = Vector3.one;
		Vector3 anchoredPos = moreAppsButtonGroup.anchoredPosition;
		anchoredPos.y = 480;
        moreAppsButtonGroup.anchoredPosition = anchoredPos;
        animationDelay3secs = new WaitForSeconds(3);
        animationDelay5secs = new WaitForSeconds(5);
    }

    /// <summary>
    /// States not listed here leave the object's active flag as it is.
    /// </summary>
    void OnGameStateChanged () {
        switch (Singleton<GameManager>.instance.gameState) {
            case GameState.Intro:
                gameObject.SetActive(false);
                break;
            case GameState.GameTitle:
                gameObject.SetActive(true);
                StartCoroutine(StartAnimatingIcon());
                break;
            case GameState.Playing:
                gameObject.SetActive(false);
                break;
        }
    }

	/// <summary>
	/// The bundle flag is polled once per frame, so this may finish several frames after GameTitle
	/// is entered.
	/// </summary>
	IEnumerator StartAnimatingIcon () {
		// Wait until the AdBoundle is loaded.
        while (!Singleton<GameManager>.instance.adBundleLoader.isAdBundleLoaded) {
			yield return null;
		}

        // In case the state got changed while the bundle was loading don't animate.
        if (Singleton<GameManager>.instance.gameState != GameState.GameTitle) {
			yield break;
		}

        // Enable after the ads are loaded in the UI.
        moreAppsButtonCanvas.gameObject.SetActive(true);

        // Single time load of the icon from the adbundle.
		if (!isAdLoaded) {
            moreAppsUnit = Singleton<GameManager>.instance.adBundleLoader.GetMoreAppsUnitForButton();
            iconImage.sprite = moreAppsUnit.icon;
            isAdLoaded = true;
        }

		// The slide keeps the group's current x and animates only y, from 480 down to 0.
		Vector2 startAnchoredPos = moreAppsButtonGroup.anchoredPosition;
		startAnchoredPos.y = 480;

		Vector2 endAnchoredPos = moreAppsButtonGroup.anchoredPosition;
		endAnchoredPos.y = 0;

		moreAppsButtonGroup.anchoredPosition = startAnchoredPos;
		moreAppsButtonGroup.DOAnchorPos (endAnchoredPos, 0.4f).SetEase(Ease.OutQuint).SetDelay(showButtonDelay);
		// Later appearances slide in after 0.2 s instead of 1.5 s.
		showButtonDelay = 0.2f;
		// The first wobble comes 3 s after the slide starts; each later one comes 5 s after the
		// previous.
		StartCoroutine(AnimateIcon(animationDelay3secs));
	}

    /// <summary>
    /// Each pass runs one wobble and then starts a new coroutine of itself rather than looping, so
    /// the chain ends once the object is inactive when the wait is over.
    /// </summary>
    IEnumerator AnimateIcon (WaitForSeconds waitTime) {
		yield return waitTime;
        if (gameObject.activeInHierarchy) {
            // Eight rotation steps of 0.1 s start at 0, 0.2, 0.3 … 0.7 and 0.8 s, tilting between
            // -3 and +3 degrees and ending upright at about 0.9 s.
            iconTransform.DOLocalRotate(rotateToLeft, timeInterval).SetEase(Ease.Linear);
            iconTransform.DOLocalRotate(rotateToRight, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 2);
            iconTransform.DOLocalRotate(rotateToLeft, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 3);
            iconTransform.DOLocalRotate(rotateToRight, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 4);
            iconTransform.DOLocalRotate(rotateToLeft, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 5);
            iconTransform.DOLocalRotate(rotateToRight, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 6);
            iconTransform.DOLocalRotate(rotateToLeft, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 7);
            iconTransform.DOLocalRotate(Vector3.zero, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 8f);

            // In parallel the scale goes to 0.8 at 0–0.1 s, to 1.2 at 0.3–0.4 s and back to 1 at
            // 0.9–1.0 s.
            iconTransform.DOScale(scaleToSmall, timeInterval).SetEase(Ease.Linear);
            iconTransform.DOScale(scaleToBig, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 3);
            iconTransform.DOScale(Vector3.one, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 9);

            StartCoroutine(AnimateIcon(animationDelay5secs));
        }
    }
}
