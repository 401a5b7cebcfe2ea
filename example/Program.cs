// Host program: builds the objects a scene would hold and plays the game through the stand-in engine.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Example;

static class Program
{
	/// <summary>
	/// Set inside the Build callback and read by Listen through its soundKit, so every Play can run
	/// only after Build has filled it.
	/// </summary>
	static Persistent p;
	/// <summary>
	/// Maps each source seen playing at the last Listen to its clip. A clip counts as heard only
	/// when its source is missing from this map or held another clip.
	/// </summary>
	static Dictionary<AudioSource, AudioClip> playing = new Dictionary<AudioSource, AudioClip>();

	static void Main()
	{
		Engine.Reset();
		// The More Apps info and bundle live on this machine.
		string bundleUrl = "file:///sunny-stories-example/moreapps.bundle";
		string bundleInfo = SceneBuilder.WriteBundleInfo(Path.Combine(Path.GetTempPath(), "sunny-stories-example"), bundleUrl);
		SceneBuilder.RegisterMoreAppsBundle(bundleUrl, "SunnyStories", "OtherGame");
		Room room = null;
		// The callback runs when the engine loads RoomScene, so room stays null until that scene
		// has been built. The check after the curtain relies on this.
		Engine.RegisterScene(SceneBuilder.RoomScene, () => room = SceneBuilder.BuildIntro().room);
		Engine.Build(() => {
			p = SceneBuilder.BuildPersistent(bundleInfo);
			p.gameManager.firstSceneName = SceneBuilder.RoomScene;
		});
		// p is read as soon as Build returns, so the Build callback must already have set it by
		// then.
		GameUIManager ui = p.gameUIManager;

		Play("Launch", () => { }, 0.2f);
		Say("curtain covering: " + p.curtain.curtainRootGroup.gameObject.activeInHierarchy + ", title shown: " + ui.GameTitleGroup.activeSelf);
		Play("The curtain loads the first scene (" + p.gameManager.firstSceneName + ")", () => { }, 4f);
		// If the curtain has not loaded the first scene within those four seconds, the room is
		// loaded by calling GameManager directly.
		if (room == null)
			Play("GameManager.LoadScene(\"" + SceneBuilder.RoomScene + "\")", () => p.gameManager.LoadScene(SceneBuilder.RoomScene), 4f);
		Say("room loaded: " + (room != null) + ", curtain covering: " + p.curtain.curtainRootGroup.gameObject.activeInHierarchy
			+ ", title shown: " + ui.GameTitleGroup.activeSelf + ", menu button: " + ui.MenuButton.activeSelf);
		Say("more apps: info read from " + bundleInfo + " (version " + PlayerPrefs.GetInt("AdBundleLoaderLastVersion")
			+ "), bundle loaded: " + p.gameManager.adBundleLoader.isAdBundleLoaded
			+ (p.gameManager.adBundleLoader.isAdBundleLoaded ? ", button shows " + p.gameManager.adBundleLoader.GetMoreAppsUnitForButton().id : ""));

		Play("Play: the intro cut-scene", ui.OnTapOnPlayButton, 1f);
		Say("title shown: " + ui.GameTitleGroup.activeSelf + ", intro bars: " + ui.GameIntroGroup.activeSelf + ", menu button: " + ui.MenuButton.activeSelf);
		Play("The intro plays on", () => { }, 8f);
		Say("title shown: " + ui.GameTitleGroup.activeSelf + ", menu button: " + ui.MenuButton.activeSelf + ", back button: " + ui.backLocationButton.activeSelf
			+ ", ambiance playing: " + SceneSound.instance.ambianceSource.isPlaying);

		Play("Drag the paper onto the trash bin", () =>
			Engine.Drag(SceneBuilder.ScreenOf(room.paper.transform), SceneBuilder.ScreenOf(room.trashBin.transform), 30), 1.5f);
		Say("paper disposed: " + !room.paper.gameObject.activeSelf + ", ball still in the room: " + room.ball.gameObject.activeInHierarchy
			+ ", smoke shown: " + p.effects.DustParticles.transform.GetChild(0).gameObject.activeSelf);

		Play("Tap the arrow to the garden", () => Engine.Tap(SceneBuilder.ScreenOf(room.toSecond.transform)), 2.5f);
		Say("room: " + room.controller.actualLocation.name + ", classroom active: " + room.first.gameObject.activeSelf
			+ ", garden active: " + room.second.gameObject.activeSelf + ", camera at " + p.camera.transform.position
			+ ", back button: " + ui.backLocationButton.activeSelf + ", ambiance volume: " + SceneSound.instance.ambianceSource.volume);
		Say("paywall (the garden is not free): " + ui.BuyFullVersionGroup.activeSelf + ", price: " + ui.BuyButtonText.text);

		Play("Tap the back button", () => Engine.Tap(SceneBuilder.ScreenOf(ui.backLocationButton.transform)), 2.5f);
		Say("room: " + room.controller.actualLocation.name + ", teen in the classroom: " + room.character.gameObject.activeInHierarchy
			+ " (" + room.character.stateController.characterState + "), paywall: " + ui.BuyFullVersionGroup.activeSelf + ", ambiance volume: " + SceneSound.instance.ambianceSource.volume);

		Play("Home", ui.OnTapOnHomeButton, 1f);
		Say("title shown: " + ui.GameTitleGroup.activeSelf + ", menu button: " + ui.MenuButton.activeSelf);

		Play("Play again: straight on, no intro", ui.OnTapOnPlayButton, 1f);
		Say("title shown: " + ui.GameTitleGroup.activeSelf + ", menu button: " + ui.MenuButton.activeSelf);
	}

	// Runs an action (a tap, a drag, or the method a scene button calls), then frames for that long;
	// prints the game state and the clips that began to play.
	static void Play(string what, Action action, float seconds)
	{
		Console.WriteLine("> " + what);
		var heard = new List<string>();
		// This first call reports clips that changed since the last Play and brings playing up to
		// date, so the action's own clips show up as new afterwards.
		Listen(heard);
		try {
			action();
		} catch (Exception e) {
			// As Unity does for a scene button's handler: the error is logged and the game goes on.
			Say("error: " + e.GetType().Name + " in " + e.TargetSite.DeclaringType.Name + "." + e.TargetSite.Name);
		}
		// Steps roughly seconds / frameDeltaTime frames. At a delta of 0.1, one second gives about
		// 10 steps, and float rounding in t may add one.
		for (float t = 0; t < seconds; t += Engine.frameDeltaTime) {
			// Listening before each step catches clips the action started before any frame runs.
			Listen(heard);
			Engine.Step();
		}
		// A last check catches clips started by the final step.
		Listen(heard);
		Say("game state: " + GameManager.instance.gameState + "; sounds: " + (heard.Count > 0 ? string.Join(", ", heard) : "none"));
	}

	// SoundKit plays each clip on an AudioSource of its own object.
	static void Listen(List<string> heard)
	{
		var now = new Dictionary<AudioSource, AudioClip>();
		foreach (AudioSource s in p.gameManager.soundKit.GetComponents<AudioSource>()) {
			// Stopped sources leave the map, so a source that stops and then plays the same clip
			// again is heard a second time.
			if (!s.isPlaying || s.clip == null) continue;
			now[s] = s.clip;
			AudioClip before;
			if (!playing.TryGetValue(s, out before) || before != s.clip) heard.Add(s.clip.name);
		}
		playing = now;
	}

	static void Say(string line)
	{
		Console.WriteLine("  " + line);
	}
}
