/*
 * Captures a painting when a paint brush hovers over the canvas for one second, using the
 * CapturePainting component on the same object and showing success particles and sound.
 * canTakeCapture allows a new capture to start at most once every three seconds, re-enabled by a
 * DOTween delayed call. Leaving or dropping before the second is up cancels the capture.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class CanvasReceiver : ReceiverReaction
{
	private CapturePainting capturePainting;

	private IEnumerator delayedCapture;

	private bool canTakeCapture = true;

	public override bool CheckReactionConditions(Interactable interactable)
	{
		if (interactable.interactableType == InteractableType.PaintBrush) {
			return true;
		}
		return false;
	}

	public override void OnDragExit(Interactable interactable)
	{
		if (interactable == interactableToReact && delayedCapture != null) {
			StopCoroutine(delayedCapture);
		}
	}

	public override bool OnDropOver(Interactable interactable)
	{
		if (interactable == interactableToReact && delayedCapture != null) {
			StopCoroutine(delayedCapture);
		}
		return false;
	}

	public override void OnDropWithoutReaction(Interactable interactable)
	{
		if (interactable == interactableToReact && delayedCapture != null) {
			StopCoroutine(delayedCapture);
		}
	}

	public override bool OnDragOver(Interactable interactable, bool isCapturedByOtherReceiver = false)
	{
		if (interactable == interactableToReact && canTakeCapture) {
			canTakeCapture = false;
			delayedCapture = TakeCapture();
			StartCoroutine(delayedCapture);

			// The three-second re-enable runs apart from the coroutine, so a cancelled capture
			// still blocks the next one until it fires.
			DOVirtual.DelayedCall(3.0f, delegate {
				AllowCapture();
			});
		}
		return false;
	}

	private IEnumerator TakeCapture()
	{
		yield return new WaitForSeconds(1.0f);

		EffectsController.instance.ShowSuccessParticles(Camera.main.WorldToScreenPoint(transform.position));
		GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnSuccess);

		capturePainting.Capture();
	}

	private void AllowCapture()
	{
		canTakeCapture = true;
	}
	
	private void Awake()
	{
		capturePainting = GetComponent<CapturePainting>();
	}
}
