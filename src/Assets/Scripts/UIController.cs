/*
 * Holds the curtain, popup, blur and UI sound references and keeps a list of open popups. Popups
 * report themselves through OnPopupShowed and OnPopupClosed. Closing one with closeOthers also
 * closes every other popup still in the list. At Start it loads GameManager's first scene if one
 * is named, and otherwise only hides the curtain.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenraNia;

public class UIController : Singleton<UIController> {

	[Header ("Curtain")]
	public CalviLioCurtain curtain;

	[Header ("Popups")]
	public ParentalGate parentalGate;
	public ParentalControl parentalControl;

	[Header ("Blur")]
	public GameObject blur;

	[Header ("AudioClips")]
	public AudioClip genericButton;
	public AudioClip openWindowClip;
	public AudioClip closeWindowClip;
	public AudioClip parentalGateRightButtonClip;
	public AudioClip parentalGateWrongButtonClip;
	public AudioClip parentalGateSuccessClip;

	public bool debugUIController = false;

	List<PopupUIManagerWindowBase> openPopups = new List<PopupUIManagerWindowBase>();

	public void ShowBlur () {
		blur.SetActive (true);
	}

	public void HideBlur (bool isInstant) {
		blur.SetActive (false);
	}

	public void OnPopupShowed (PopupUIManagerWindowBase popup) {
		// The Contains check keeps each popup in the list once, so showing it twice still needs
		// only one removal.
		if (!openPopups.Contains (popup)) {
			openPopups.Add (popup);
		}

		if (debugUIController)
			Debug.Log ("<color=green>UI Controller Event: Popup Showed " + popup.name + "</color>");
	}

	public void OnPopupClosed (PopupUIManagerWindowBase popup, bool closeOthers) {
		openPopups.Remove (popup);

		if (closeOthers) {
			// The loop runs over a copy, so Close may change openPopups without breaking it.
			foreach (PopupUIManagerWindowBase openPopup in openPopups.ToArray ()) {
				openPopup.Close (false);
			}
		}

		if (debugUIController)
			Debug.Log ("<color=green>UI Controller Event: Popup Closed " + popup.name + "</color>");
	}

	void Start () {
		if (!string.IsNullOrEmpty (GameManager.instance.firstSceneName)) {
			GameManager.instance.LoadScene (GameManager.instance.firstSceneName);
		} else {
			curtain.HideWithDelay ();
		}
	}
}
