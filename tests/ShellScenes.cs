// Scene builders and player actions for the shell tests: the More Apps popup and button, a paid dock button, the gate's locks.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Example;
using static Example.SceneBuilder;

public static class ShellScenes
{
	/// <summary>The More Apps popup (CanvasGroup, adsGroup; hidden) and the title's More Apps button (its canvas off until the bundle loads).</summary>
	public static (MoreAppsPopup popup, MoreAppsButton button) MoreApps()
	{
		RectTransform root = Rect("MoreApps");
		RectTransform popupRoot = Rect("MoreAppsPopup", root);
		Add<CanvasGroup>(popupRoot.gameObject);
		MoreAppsPopup popup = Add<MoreAppsPopup>(popupRoot.gameObject, m => m.adsGroup = Rect("AdsGroup", popupRoot));
		// The popup stays hidden until Show is called.
		popupRoot.gameObject.SetActive(false);
		RectTransform buttonRoot = Rect("MoreAppsButton", root);
		MoreAppsButton button = Add<MoreAppsButton>(buttonRoot.gameObject, b => {
			b.moreAppsButtonCanvas = Add<Canvas>(Rect("Canvas", buttonRoot).gameObject);
			b.moreAppsButtonGroup = Rect("Group", b.moreAppsButtonCanvas.transform);
			b.iconImage = Img("Icon", b.moreAppsButtonGroup);
			b.iconTransform = (RectTransform)b.iconImage.transform;
		});
		// The button's canvas stays off until the ad bundle has loaded; the More Apps test expects
		// it on afterwards.
		button.moreAppsButtonCanvas.gameObject.SetActive(false);
		return (popup, button);
	}

	/// <summary>The lock colour and tap count the gate's instructions name ("Tap the pink lock 3 times").</summary>
	public static (string color, int taps) Challenge(ParentalGate gate)
	{
		// One digit only; colours are matched in lowercase.
		Match m = Regex.Match(gate.instructionsLabel.text, @"(pink|yellow|green) lock (\d)");
		Xunit.Assert.True(m.Success, gate.instructionsLabel.text);
		// OnLockTap takes capitalised names, so "pink" becomes "Pink".
		return (char.ToUpper(m.Groups[1].Value[0]) + m.Groups[1].Value.Substring(1), int.Parse(m.Groups[2].Value));
	}

	/// <summary>Taps the named lock as often as the gate asks, then lets the gate close and run its action.</summary>
	public static void PassGate(ParentalGate gate)
	{
		var (color, taps) = Challenge(gate);
		for (int i = 0; i < taps; i++) gate.OnLockTap(color);
		// 0.6 s lets the gate close and run its action.
		Engine.Run(0.6f);
	}

	/// <summary>
	/// Any lock other than color works; the first one in the list is used.
	/// </summary>
	public static string WrongLock(string color) => new[] { "Pink", "Yellow", "Green" }.First(c => c != color);

	/// <summary>The analytics events posted under name, with their GateReason (if any).</summary>
	public static string[] Events(string name) =>
		UnityEngine.Analytics.Analytics.events.Where(e => e.name == name)
			.Select(e => e.data.TryGetValue("GateReason", out object r) ? (string)r : "").ToArray();
}
