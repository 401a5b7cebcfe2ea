using UnityEngine;
using DG.Tweening;
using ZenraNia;

/// <summary>
/// The provided Interactable will be disposed
/// </summary>
public class TrashBin : ReceiverReaction
{
    public Transform binCover;
    public Vector3 particlesPosDelta;

	[Space (12f)]
	[Header ("Open/Close Bin References")]
	public Vector3 binCoverRotationOpened;
	public Vector3 binCoverRoationClosed;
	public AudioClip onOpenedCoverClip;
	public AudioClip onClosedCoverClip;

	[Space (12f)]
	[Header ("AudioClip on Dispose")]
	public AudioClip onDisposeClip;

	private bool isBinOpen = false;


	public override bool CheckReactionConditions (Interactable interactable)
	{
		// Bin doesn't have Interactable in reach and provided Interactable is disposable
		if (interactableToReact == null && interactable.disposable) {
			return true;
		}

		return false;
	}

	public override bool OnDragOver (Interactable interactable, bool isCapturedByOtherReceiver = false)
	{
		// If Interactable is the one in reach, OpenBin and return true
		if (interactableToReact == interactable) {
			OpenBin ();

			return true;
		}

		return false;
	}

	public override void OnDragExit (Interactable interactable)
	{
		// If Interactable is the one in reach, CloseBin and reset interactableToReact
		if (interactableToReact == interactable) {
			CloseBin ();

			interactableToReact = null;
		}
	}

	public override bool OnDropOver (Interactable interactable)
	{
		// If Interactable is the one in reach, show particles and play sound,
		// dispose Interactable, CloseBin and reset interactableToReact
		if (interactableToReact == interactable) {
			EffectsController.instance.ShowSmokeParticlesInWorldPosition (transform.position + particlesPosDelta);

			if (onDisposeClip != null) {
				GameManager.instance.soundKit.PlayClip (onDisposeClip);
			}


			interactable.disposable.Dispose ();
			CloseBin ();

			interactableToReact = null;

			return true;
		}

		return false;
	}

	public override void OnDropWithoutReaction (Interactable interactable) { }


	private void OpenBin ()
	{
		// If trash Bin not open and binCover Transform not null, open the bin and
		// play the open cover sound
		if (!isBinOpen && binCover != null) {
			isBinOpen = true;

			binCover.DOKill (false);
			binCover.DOLocalRotate (binCoverRotationOpened, 0.3f);

			if (onOpenedCoverClip != null) {
				GameManager.instance.soundKit.PlayClip (onOpenedCoverClip);
			}
		}
	}

	private void CloseBin ()
	{
		// If trash Bin is open and binCover Transform not null, close the bin and
		// play the close cover sound
		if (isBinOpen && binCover != null) {
			isBinOpen = false;

			binCover.DOLocalRotate (binCoverRoationClosed, 1f)
				.SetEase (Ease.OutElastic);

			if (onClosedCoverClip != null) {
				GameManager.instance.soundKit.PlayClip (onClosedCoverClip);
			}
		}
	}
}
