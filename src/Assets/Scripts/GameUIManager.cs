/*
 * Drives the game's overlay UI: it answers the play, home, parental-control and back buttons by
 * changing the game state or passing the call on, shows and hides the intro bars, and slides a
 * buy-full-version panel in whenever the current location is not in freeLocations. The flags
 * isShowingFullVersion and isFirstTime carry state between calls. isFirstTime is cleared through
 * the gameStateChanged subscription made in Start, once the state becomes Intro. Awake hides every
 * group before Start subscribes and replays the current state. The panels move with DOTween, and
 * completion callbacks finish the state changes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ZenraNia;

public class GameUIManager : Singleton<GameUIManager> {

	[Header ("View Elements")]
	public GameObject MenuButton;

	[Header ("View Windows")]
	public GameObject GameTitleGroup;

	[Header ("Full Version")]
	public GameObject BuyFullVersionGroup;
	public Text  BuyButtonText;
	public RectTransform ScreenshotsGroup;
	public BuyFullVersionController BuyFullVersionController;

	[Header ("Game Intro")]
	public Introduction Introduction;
	public GameObject GameIntroGroup;
	public RectTransform GameIntroLowerBar;
	public RectTransform GameIntroUpperBar;

	[Header ("Back Location Button")]
	public GameObject backLocationButton;

	[Header ("Location States Controller")]
	public LocationStatesController sportsLocationStatesController;
	public LocationStatesController theatreLocationStatesController;


	[Header ("Locations Included in Free Version")]
	public LocationController[] freeLocations;

	bool isMovingRooms;
	bool isShowingBlur;
	bool isShowingBackground;
	bool isShowingFullVersion;
	bool isFirstTime = true;

	public void OnTapOnPlayButton () {
		// isFirstTime stays true until OnGameStateChanged sees Intro, so only taps made before
		// that go through the introduction.
		if (isFirstTime) {
			GameManager.instance.SetGameState(GameState.Intro);
		} else {
			GameManager.instance.SetGameState (GameState.Playing);
		}
		GameManager.instance.soundKit.PlayClip (SceneSound.instance.GenericButton, SoundKitChannel.SFX_CHANNEL);
	}

	public void OnTapOnHomeButton () {
		GameManager.instance.soundKit.PlayClip (SceneSound.instance.CloseWindow, SoundKitChannel.SFX_CHANNEL);
		GameManager.instance.SetGameState (GameState.GameTitle);
	}

    public void OnTapOnParentalControlButton ()	{
        UIController.instance.parentalGate.Show("ParentalControl", UIController.instance.parentalControl.Show);
	}

    public void OnTapOnBackToPlazaButton() {
        // Does nothing at a location that has no back button.
        if (SceneLocationController.instance.actualLocation.backLocationButton != null) {
            SceneLocationController.instance.actualLocation.backLocationButton.ChangeLocation();
        }
	}

	public void ShowBackLocationButton() {
		backLocationButton.SetActive (true);
	}

	public void HideBackLocationButton() {
		backLocationButton.SetActive (false);
	}

	public void HideMenuButtonForIntroduction() {
		MenuButton.SetActive (false);
	}

	/// <summary>
	/// Only reactivates MenuButton; GameTitleGroup is left as it is.
	/// </summary>
	public void HideGameTitle() {
		MenuButton.SetActive (true);
	}

	public void HideBuyFullVersion() {
		// The guard makes a second call do nothing. This panel leaves sideways on X, while
		// HideFullVersionAd sends it out on Y.
		if (isShowingFullVersion) {
            UIController.instance.HideBlur(false);
			MenuButton.SetActive(true);
			isShowingFullVersion = false;
			BuyFullVersionController.HideBuyFullVersionBackground ();
			// The group is deactivated only after the one-second slide ends, so it stays visible
			// while it moves.
			BuyFullVersionGroup.transform.DOLocalMoveX (3000, 1f).SetEase (Ease.InBack).OnComplete(() => BuyFullVersionGroup.SetActive(false));
			// 160 brings the menu button back after ShowFullVersionAd pushed it to -3000.
			MenuButton.GetComponent <RectTransform>().DOAnchorPosX (160, 1f).SetEase (Ease.InBack);
		}
	}

	public void ShowGameIntroBars () {
		GameIntroGroup.SetActive (true);
		GameIntroUpperBar.DOScale (new Vector3 (1f, 1f, 1f), .5f).SetEase (Ease.OutBack);
		GameIntroLowerBar.DOScale (new Vector3 (1f, 1f, 1f), .5f).SetEase (Ease.OutBack);
	}

	/// <summary>
	/// Both bars shrink to zero height. When the lower bar's tween ends, the start hook fires and
	/// the state becomes Playing, about half a second after this call. The back button appears
	/// after one second, on its own timer.
	/// </summary>
	public void HideGameIntroBars() {
		GameIntroUpperBar.DOScale (new Vector3 (1f, 0f, 1f), .5f).SetEase (Ease.OutBack);
		GameIntroLowerBar.DOScale (new Vector3 (1f, 0f, 1f), .5f).SetEase (Ease.OutBack).OnComplete (() => {
			GameDelegate.instance.OnGameStartedAfterIntroduction();
			GameIntroGroup.SetActive (false);
			GameManager.instance.SetGameState (GameState.Playing);
		});
		DOVirtual.DelayedCall (1f, () => {
			ShowBackLocationButton ();
		});
	}

	public void ShowOrHideFullVersionAd () {
		bool isFreeLocation = false;

		// Compares each entry with actualLocation by reference; an empty freeLocations array makes
		// every location show the ad.
		for (int i = 0; i < freeLocations.Length; i++) {
            if (SceneLocationController.instance.actualLocation == freeLocations [i]) {
				isFreeLocation = true;
				break;
			}
		}

		if (isFreeLocation) {
			if (isShowingFullVersion) {
				HideFullVersionAd();
			}
		} else {
			// Runs on every call at a paid location, even if the panel is already showing, and
			// restarts its tweens.
			ShowFullVersionAd ();
		}

	}

	void ShowFullVersionAd () {
		isShowingFullVersion = true;
		BuyButtonText.text = GameManager.instance.storeKit.GetProductPrice (GameManager.instance.appDefinition.inAppId);
		BuyFullVersionController.ShowBuyFullVersionBackground ();
		BuyFullVersionGroup.SetActive (true);
		// The panel starts above the screen at y 2000. After a 1.5 s delay it drops to 0 in 0.5 s,
		// and the blur appears only when it lands.
		BuyFullVersionGroup.transform.localPosition = new Vector3 (0, 2000, 0);
		BuyFullVersionGroup.transform.DOLocalMoveY (0, .5f).SetEase(Ease.OutBack).OnComplete(UIController.instance.ShowBlur).SetDelay(1.5f);
		MenuButton.GetComponent <RectTransform>().DOAnchorPosX (-3000, 1f).SetEase (Ease.InBack);
		int screenshotNumber = 0;

        // Maps the location id to a screenshot index; for example, id 5 gives 7. Ids not listed
        // fall through with 0, the same as id 2.
        switch (SceneLocationController.instance.actualLocation.locationId) {
		case 2:
			screenshotNumber = 0;
			break;
		case 5:
			screenshotNumber = 7;
			break;
		case 6:
			screenshotNumber = 1;
			break;
		case 7:
			screenshotNumber = 2;
			break;
		case 8:
			screenshotNumber = 6;
			break;
		case 9:
			screenshotNumber = 3;
			break;
		case 10:
			screenshotNumber = 4;
			break;
		case 12:
			screenshotNumber = 5;
			break;
		default:
			break;
		}
		BuyFullVersionController.ShowScreenshot (screenshotNumber);
	}

	void HideFullVersionAd () {
		// Same guard as HideBuyFullVersion, so a hide while nothing is shown does nothing.
		if (isShowingFullVersion) {
			BuyFullVersionController.HideBuyFullVersionBackground ();
			UIController.instance.HideBlur(false);
			isShowingFullVersion = false;
			BuyFullVersionGroup.transform.DOLocalMoveY (3000, 1f).SetEase (Ease.InBack).OnComplete(() => BuyFullVersionGroup.SetActive(false));
			MenuButton.GetComponent <RectTransform>().DOAnchorPosX (160, 1f).SetEase (Ease.InBack);
		}
	}

	void OnGameStateChanged () {
		// Only Intro and GameTitle act here; the other states do nothing.
		switch (GameManager.instance.gameState) {
		case GameState.Intro:
			isFirstTime = false;
			break;
		case GameState.Paused:
			break;
		case GameState.GameTitle:
			MenuButton.SetActive (false);
			break;
		case GameState.AppStart:
			break;
		case GameState.Playing:
			break;
		default:
			break;
		}
	}

    void Awake() {
        // Everything starts inactive, and buttons or panels appear only when a later call shows
        // them.
        MenuButton.SetActive (false);
        GameTitleGroup.SetActive (false);
        BuyFullVersionGroup.SetActive (false);
		GameIntroGroup.SetActive (false);
	}

	void Start () {
		GameManager.instance.gameStateChanged += OnGameStateChanged;
		// Called once directly so the state that was current before subscribing is applied.
		OnGameStateChanged ();
		HideBackLocationButton ();
	}
}
