// The parental gate, the parental control, the full version, their analytics, More Apps.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using ZenraNia;
using Example;
using static Example.SceneBuilder;
using static ShellScenes;
using static TestScenes;

public class ShellTests : GameTest
{
	/// <summary>
	/// Challenge gives the colour of the lock the gate asks for and how many taps it needs (3 or 4
	/// here). Plays counts the SoundKit sources playing a clip, so exactly one source must be
	/// playing the open-window clip once the gate shows.
	/// </summary>
	[Fact]
	public void GateRunsItsActionOnceAfterTheNamedLockTapsWhileAWrongLockResetsAndCloseCancels()
	{
		var (p, _) = PlayingRoom();
		ParentalGate gate = p.parentalGate;
		int runs = 0;
		gate.Show("Test", () => runs++);
		Engine.Run(0.2f);
		Assert.True(gate.gameObject.activeSelf);
		Assert.Equal(1, Plays(p.uiController.openWindowClip));
		var (color, taps) = Challenge(gate);
		Assert.InRange(taps, 3, 4);
		// The bar checked below belongs to the asked colour; any colour other than Pink or Yellow
		// falls through to the green bar.
		Image fill = color == "Pink" ? gate.pinkButtonProgress : color == "Yellow" ? gate.yellowButtonProgress : gate.greenButtonProgress;

		// One tap short of the count leaves the bar part full: with 4 taps it stands at 3/4 =
		// 0.75, with 3 taps at 2/3 ≈ 0.667, compared to three decimals.
		for (int i = 1; i < taps; i++) gate.OnLockTap(color);
		Engine.Run(0.4f);
		Assert.Equal((taps - 1f) / taps, fill.fillAmount, 3);
		// A tap on another lock resets the progress, so the correct tap after it counts as the
		// first again. The bar reads 1/taps, the action has not run and the gate stays open.
		gate.OnLockTap(WrongLock(color));
		gate.OnLockTap(color);
		Engine.Run(0.6f);
		Assert.Equal(0, runs);
		Assert.True(gate.gameObject.activeSelf);
		Assert.Equal(1f / taps, fill.fillAmount, 3);

		// The count stood at 1, so these taps - 1 taps complete it. The single extra tap that
		// follows reaches the finished gate and must not run the action a second time. The gate
		// then hides, its bar is full and one success event names the "Test" caller.
		for (int i = 1; i < taps; i++) gate.OnLockTap(color);
		gate.OnLockTap(color);
		Engine.Run(0.6f);
		Assert.Equal(1, runs);
		Assert.False(gate.gameObject.activeSelf);
		Assert.Equal(1f, fill.fillAmount);
		Assert.Equal(new[] { "Test" }, Events("ParentalGateSuccess"));

		// A new Show must start all three bars at zero; their summed fill checks them together.
		gate.Show("Again", () => runs++);
		Engine.Run(0.2f);
		Assert.Equal(0f, gate.pinkButtonProgress.fillAmount + gate.yellowButtonProgress.fillAmount + gate.greenButtonProgress.fillAmount);
		// Closing plays the close-window clip and drops the pending action. Passing the gate
		// afterwards leaves runs at 1, the close is reported under "Again", and there is still
		// only the one success event.
		gate.OnCloseButtonTap();
		Assert.Equal(1, Plays(p.uiController.closeWindowClip));
		PassGate(gate);
		Assert.Equal(1, runs);
		Assert.False(gate.gameObject.activeSelf);
		Assert.Equal(new[] { "Again" }, Events("ParentalGateClosedByUser"));
		Assert.Single(Events("ParentalGateSuccess"));
		Assert.Empty(errors);
	}

	[Fact]
	public void ParentalControlBehindTheGateTogglesSoundAndMusicCyclesLanguageOpensLinksRestoresAndCloses()
	{
		var (p, _) = PlayingRoom();
		ParentalControl control = p.parentalControl;
		SoundKit kit = p.gameManager.soundKit;
		// The control button opens the gate first. The control panel stays hidden until the gate
		// is passed, and the success event names "ParentalControl" as the caller.
		p.gameUIManager.OnTapOnParentalControlButton();
		Engine.Run(0.2f);
		Assert.False(control.gameObject.activeSelf);
		PassGate(p.parentalGate);
		Engine.Run(0.4f);
		Assert.True(control.gameObject.activeSelf);
		Assert.Equal(new[] { "ParentalControl" }, Events("ParentalGateSuccess"));
		// The knob's x position shows each switch: +25 when on, -25 when off, compared to one
		// decimal. Sound starts on.
		Assert.Equal(25f, control.soundPreferenceKnob.localPosition.x, 1);

		control.OnTapSoundButton();
		control.OnTapMusicButton();
		Engine.Run(0.4f);
		Assert.False(kit.GetSoundPreference() || kit.GetMusicPreference());
		Assert.Equal("False", PlayerPrefs.GetString("SoundPreference"));
		Assert.Equal("False", PlayerPrefs.GetString("MusicPreference"));
		Assert.Equal(-25f, control.soundPreferenceKnob.localPosition.x, 1);
		Assert.Equal(-25f, control.musicPreferenceKnob.localPosition.x, 1);
		// A second music tap turns music back on, which is why the music button event is counted
		// twice below.
		control.OnTapMusicButton();
		Engine.Run(0.4f);
		Assert.True(kit.GetMusicPreference());
		Assert.Equal(25f, control.musicPreferenceKnob.localPosition.x, 1);

		// One language tap moves from the starting language to Spanish and stores its name in
		// PlayerPrefs.
		control.OnTapLanguageButton();
		Assert.Equal(SupportedLanguage.Spanish, p.gameManager.languageKit.GetLanguage());
		Assert.Equal("Spanish", PlayerPrefs.GetString("LanguagePreference"));
		Application.platform = RuntimePlatform.Android;
		control.OnTapRateButton();
		control.OnContactButtonTap();
		control.OnNewsletterButtonTap();
		control.OnTapFacebookButton();
		control.OnTapTwitterButton();
		control.OnTapYoutubeButton();
		foreach (string url in new[] { "market://details?id=com.example.sunnystories", "https://www.studio-site.example/support?lang=es",
			"http://studio-site.example/newsletter", "fb://profile/000000000000000", "https://twitter.com/studiohandle",
			"https://www.youtube.com/user/StudioChannel" })
			Assert.Contains(url, Application.openedURLs);

		// Restoring before the store marks the product bought leaves the app unpaid and records no
		// transaction. After MarkBought, the same tap unlocks the full version and records exactly
		// one transaction for InAppId.
		control.OnTapRestoreButton();
		Engine.Run(0.2f);
		Assert.False(p.gameManager.appDefinition.isFullVersion);
		Assert.Empty(Analytics.transactions);
		UnityPurchasing.MarkBought(InAppId);
		control.OnTapRestoreButton();
		Engine.Run(0.2f);
		Assert.True(p.gameManager.appDefinition.isFullVersion);
		Assert.Equal(InAppId, Analytics.transactions.Single().productId);
		// Music and Restore were tapped twice and every other button once. The social links log
		// under names without the "Button" suffix.
		foreach (string button in new[] { "Sound", "Music", "Language", "Rate", "Contact", "Newsletter", "Restore" })
			Assert.Equal(button == "Music" || button == "Restore" ? 2 : 1, Events("ParentalControl_" + button + "Button").Length);
		foreach (string social in new[] { "Facebook", "Twitter", "Youtube" })
			Assert.Single(Events("ParentalControl_" + social));

		control.OnTapCloseButton();
		Engine.Run(0.4f);
		Assert.False(control.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void PaidRoomShowsThePaywallAndOnlyAPurchaseTheStoreConfirmsUnlocksTheGame()
	{
		CharacterSelectionButton paid = null;
		// The dock button built with false is the paid one, and it stays inactive while the app is
		// not the full version. The ambiance is started so the paused state can be seen.
		var (p, room) = PlayingRoom(r => paid = DockButton(r.controller.characterSelectionDock, r.character, false), true);
		GameUIManager ui = p.gameUIManager;
		Engine.Tap(room.controller.characterSelectionDock.slider.gameObject);
		Engine.Run(0.6f);
		Assert.False(paid.gameObject.activeSelf);
		// Tapping toward the second screen brings up the paywall with the store price, pauses the
		// game and shows the blur.
		Engine.Tap(ScreenOf(room.toSecond));
		Engine.Run(2.5f);
		Assert.True(ui.BuyFullVersionGroup.activeSelf);
		Assert.Equal("$2.99", ui.BuyButtonText.text);
		Assert.Equal(GameState.Paused, p.gameManager.gameState);
		Assert.True(p.uiController.blur.activeSelf);
		Transform shots = p.buyFullVersion.screenshotsGroup;
		// Only screenshot 0 is shown at first; moving back by one from 0 lands on index 7.
		Assert.Equal(new[] { 0 }, Enumerable.Range(0, shots.childCount).Where(i => shots.GetChild(i).gameObject.activeSelf));
		p.buyFullVersion.MoveScreenshot(-1);
		Engine.Run(0.6f);
		Assert.Equal(new[] { 7 }, Enumerable.Range(0, shots.childCount).Where(i => shots.GetChild(i).gameObject.activeSelf));

		// The store has not confirmed this purchase, so passing the gate changes nothing: the game
		// stays locked, the paywall stays up and no transaction is recorded.
		p.buyFullVersion.OnBuyFullVersionTap();
		Engine.Run(0.2f);
		PassGate(p.parentalGate);
		Engine.Run(0.5f);
		Assert.False(p.gameManager.appDefinition.isFullVersion);
		Assert.True(ui.BuyFullVersionGroup.activeSelf);
		Assert.False(paid.gameObject.activeSelf);
		Assert.Empty(Analytics.transactions);

		// Once the store confirms, the same flow unlocks the game. The paid button shows, the
		// paywall and blur go, play resumes and one 2.99 transaction matches the "$2.99" label.
		// Each attempt passed the gate, giving two "Full Version" success events.
		UnityPurchasing.MarkBought(InAppId);
		p.buyFullVersion.OnBuyFullVersionTap();
		Engine.Run(0.2f);
		PassGate(p.parentalGate);
		Engine.Run(1.2f);
		Assert.True(p.gameManager.appDefinition.isFullVersion);
		Assert.True(paid.gameObject.activeSelf);
		Assert.False(ui.BuyFullVersionGroup.activeSelf);
		Assert.False(p.uiController.blur.activeSelf);
		Assert.Equal(GameState.Playing, p.gameManager.gameState);
		AnalyticsTransaction t = Analytics.transactions.Single();
		Assert.Equal((InAppId, 2.99m), (t.productId, t.amount));
		Assert.Equal(new[] { "Full Version", "Full Version" }, Events("ParentalGateSuccess"));
		Assert.Empty(errors);
	}

	[Fact]
	public void MoreAppsButtonAppearsOnTheTitleAndThePopupListsTheOtherAppsOnce()
	{
		string url = "file:///shell-tests/moreapps.bundle";
		// The bundle URL is written to an info file in a temp folder. A bundle with three units is
		// registered for it, and the first unit has the same name as the game.
		string info = WriteBundleInfo(Path.Combine(Path.GetTempPath(), "shell-tests-moreapps"), url);
		MoreAppsAssetBundle bundle = RegisterMoreAppsBundle(url, "SunnyStories", "OtherGame", "ThirdGame");
		// The second unit's icon is the one expected on the title's More Apps button.
		Sprite icon = bundle.moreAppsUnits[1].icon = new Sprite();
		MoreAppsPopup popup = null;
		MoreAppsButton button = null;
		Persistent p = null;
		Engine.Build(() => {
			p = BuildPersistent(info);
			(popup, button) = MoreApps();
		});
		Engine.Run(2.5f);
		Assert.True(p.gameManager.adBundleLoader.isAdBundleLoaded);
		Assert.Equal(GameState.GameTitle, p.gameManager.gameState);
		Assert.True(button.moreAppsButtonCanvas.gameObject.activeInHierarchy);
		Assert.Same(icon, button.iconImage.sprite);
		Assert.Equal(0f, button.moreAppsButtonGroup.anchoredPosition.y, 1);

		// The popup is shown, closed and shown again, so the list check below also proves that
		// showing twice adds no duplicate entries.
		popup.Show();
		Engine.Run(0.4f);
		popup.OnTapCloseButton();
		Engine.Run(0.4f);
		Assert.False(popup.gameObject.activeSelf);
		popup.Show();
		Engine.Run(0.4f);
		Assert.True(popup.gameObject.activeSelf);
		Transform ads = popup.adsGroup;
		// The unit named like the game is left out; only the two other apps are listed, once each,
		// in bundle order.
		Assert.Equal(new[] { "OtherGame", "ThirdGame" }, Enumerable.Range(0, ads.childCount).Select(i => ads.GetChild(i).name));
		Assert.Equal(new Vector2(1900f, 860f), popup.adsGroup.sizeDelta);
		Assert.Empty(errors);
	}
}
