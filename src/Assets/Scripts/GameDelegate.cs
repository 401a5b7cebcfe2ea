/*
 * Shows the title, intro or playing screens to follow GameManager's state. Start subscribes to
 * gameStateChanged, waits one frame, then sets GameTitle, and each change shows or hides
 * GameUIManager groups to match. A state not named in the switch changes nothing here, and
 * OnGameStartedAfterIntroduction only hides the title.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using ZenraNia;

public class GameDelegate : Singleton<GameDelegate> {

	public bool allowDrag = true;

	[Header ("Touch Raycasters")]
	public PhysicsRaycaster touchRaycaster;
	public Physics2DRaycaster touchRaycaster2D;

	public void OnGameStartedAfterIntroduction () {
		GameUIManager.instance.HideGameTitle ();
	}

	void OnGameStateChanged () {
		switch (GameManager.instance.gameState) {
		case GameState.GameTitle:
			GameUIManager.instance.GameTitleGroup.SetActive (true);
			GameUIManager.instance.GameTitleGroup.GetComponentInChildren<GameTitleController> ().Show ();
			break;
		case GameState.Intro:
			GameUIManager.instance.GameTitleGroup.SetActive (false);
			GameUIManager.instance.HideMenuButtonForIntroduction ();
			GameUIManager.instance.Introduction.ShowIntroduction ();
			break;
		case GameState.Playing:
			GameUIManager.instance.GameTitleGroup.SetActive (false);
			GameUIManager.instance.HideGameTitle ();
			break;
		}
	}

	IEnumerator Start () {
		GameManager.instance.gameStateChanged += OnGameStateChanged;
		// One frame on, so that every listener that subscribes in its Start hears the title
		yield return null;
		GameManager.instance.SetGameState (GameState.GameTitle);
	}
}
