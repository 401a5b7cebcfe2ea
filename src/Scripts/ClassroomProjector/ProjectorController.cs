/*
 * Toggles a classroom projector between shown and hidden when the object is clicked or a drag
 * begins. Each toggle animates the screen group and bar with DOTween and resizes the box collider
 * to fit the new state. A cooldown flag blocks further toggles until the bar tween completes and
 * calls EndCoolDown. While the projector is shown, a coroutine that restarts itself cycles through
 * the screens every five seconds, the class board receiver is disabled and the wall blind is open.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ProjectorController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
	public Transform projectorScreenGroup;
	public Transform projectorBar;

	public GameObject projectorIndicator;

	[Space(12)]
	[Header("Projector Screens")]
	public GameObject[] screens;

	[Space(12)]
	[Header("Class Board Receiver")]
	public GameObject classBoardReceiver;

	[Space(12)]
	[Header("Wall Blind")]
	public ToggleBlindOnTap blind;

	private BoxCollider touchDetector;

	private IEnumerator delayedUpdateProjector;

	private int screenNumber;

    private bool isShowingProjector;
	private bool isCoolingDown;

	/// <summary>
	/// Collider box for the lowered screen, taller and shifted down by 1.15 so taps on the hanging
	/// screen register; when hidden, the box shrinks to a 0.5-high strip at the origin.
	/// </summary>
	private Vector3 touchDetectorSizeShowingProjector = new Vector3(4.2f, 3.0f, 1.0f);
	private Vector3 touchDetectorCenterShowingProjector = new Vector3(0.0f, -1.15f, 0.0f);

	private Vector3 touchDetectorSizeNotShowingProjector = new Vector3(4.2f, 0.5f, 1.0f);
	
	void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
	{
		ToggleProjectorScreen();
	}

	void IDragHandler.OnDrag(PointerEventData eventData)
	{
	}

	void IEndDragHandler.OnEndDrag(PointerEventData eventData)
	{
	}

	void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
	{
		ToggleProjectorScreen();
	}

	private void ToggleProjectorScreen()
	{
		// A click and a begin-drag can both fire for one gesture, so calls are dropped until the
		// 0.5 s bar tween ends.
		if (isCoolingDown) {
			return;
		}

		isCoolingDown = true;

		// Stops the screen rotation from an earlier show, so hiding leaves nothing cycling the
		// screens and showing again never runs two loops.
		if (delayedUpdateProjector != null) {
			StopCoroutine(delayedUpdateProjector);
		}

		isShowingProjector = !isShowingProjector;

		classBoardReceiver.SetActive(!isShowingProjector);

        if (isShowingProjector) {
			blind.OpenBlind();

			touchDetector.size = touchDetectorSizeShowingProjector;
			touchDetector.center = touchDetectorCenterShowingProjector;

			projectorScreenGroup.DOScale(1f, 0.5f).SetEase(Ease.OutExpo);
            // Only the bar tween ends the cooldown; both tweens last 0.5 s, so the scale animation
            // has finished by then too.
            projectorBar.DOLocalMoveY(-2.45f, 0.5f).SetEase(Ease.OutExpo).OnComplete(EndCoolDown);

			delayedUpdateProjector = UpdateProjectorScreen();
			StartCoroutine(delayedUpdateProjector);

			projectorIndicator.SetActive(true);
        } else {
			blind.CloseBlind();

			touchDetector.size = touchDetectorSizeNotShowingProjector;
			touchDetector.center = Vector3.zero;

			projectorScreenGroup.DOScaleY(0.05f, 0.5f).SetEase(Ease.OutExpo);
            projectorBar.DOLocalMoveY(-0.25f, 0.5f).SetEase(Ease.OutExpo).OnComplete(EndCoolDown);

			projectorIndicator.SetActive(false);
		}

		GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnTapSound);
	}

	/// <summary>
	/// Waits five seconds, then advances screenNumber and wraps it (with 3 screens, 2 becomes 0)
	/// and activates only that screen. It then starts a fresh copy of itself and stores it, so
	/// ToggleProjectorScreen can always stop the running one.
	/// </summary>
	private IEnumerator UpdateProjectorScreen()
	{
		yield return new WaitForSeconds(5.0f);

		screenNumber++;
		if (screenNumber >= screens.Length) {
			screenNumber = 0;
		}

		for (int i = 0; i < screens.Length; i++) {
			screens[i].SetActive(screenNumber == i);
		}

		delayedUpdateProjector = UpdateProjectorScreen();
		StartCoroutine(delayedUpdateProjector);
	}

	private void EndCoolDown()
	{
		isCoolingDown = false;
	}

    private void Awake()
    {
		touchDetector = GetComponent<BoxCollider>();
    }

	private void Start()
	{
        isShowingProjector = false;

        // Starts rolled up at Y scale 0; the hide tween only shrinks to 0.05, so the hidden state
        // after a toggle is not identical to this start.
        projectorScreenGroup.localScale = new Vector3(1.0f, 0.0f, 1.0f);
        projectorBar.localPosition = new Vector3(0.0f, -0.25f, -0.3f);

		// The integer overload of Random.Range excludes the upper bound, giving an index in
		// 0..Length-1; an empty array yields 0 and no screen is shown.
		screenNumber = UnityEngine.Random.Range(0, screens.Length);
		for (int i = 0; i < screens.Length; i++) {
			screens[i].SetActive(screenNumber == i);
		}
	}
}
