/*
 * Swaps a wood tool for a toy: when the tool is held over this receiver for one second, the first
 * toy in woodToyPool is placed here and reparented into the current location's interactables
 * group, and the owning tool is disposed of. If the tool sat in a ReceiverStorage, the toy is
 * stored there in its place. Leaving or dropping cancels the pending release.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class BoardToolReceiver : ReceiverReaction
{
	public Transform woodToyPool;

	/// <summary>
	/// The interactable that owns this receiver, found in a parent during Awake; it is the one
	/// disposed of, and its storage is handed to the toy.
	/// </summary>
	private Interactable interactable;

	public AudioClip woodenToyRewardClip;

	private IEnumerator delayedReleaseToy;
	private bool isWaitingToReleaseToy = false;

	public override bool CheckReactionConditions(Interactable interactable)
	{
		if (interactable.interactableType == InteractableType.WoodTool) {
			return true;
		}
		return false;
	}

	public override bool OnDragOver(Interactable interactable, bool isCapturedByOtherReceiver = false)
	{
		if (interactable == interactableToReact) {
			// Keeps repeated drag-over events from restarting the one-second timer; only
			// CancelDelayedCall clears the flag.
			if (!isWaitingToReleaseToy){
				if (delayedReleaseToy != null) {
					StopCoroutine(delayedReleaseToy);
				}
				isWaitingToReleaseToy = true;
				delayedReleaseToy = ReleaseToy();
				StartCoroutine(delayedReleaseToy);
			}

			ReleaseToy();
		}
		return false;
	}

	public override void OnDragExit(Interactable interactable)
	{
		if (interactable == interactableToReact) {
			CancelDelayedCall();
		}
	}

	public override bool OnDropOver(Interactable interactable)
	{
		if (interactable == interactableToReact) {
			CancelDelayedCall();
		}
		return false;
	}

	public override void OnDropWithoutReaction(Interactable interactable)
	{
		if (interactable == interactableToReact) {
			CancelDelayedCall();
		}
	}

	private void CancelDelayedCall()
	{
		isWaitingToReleaseToy = false;
		if (delayedReleaseToy != null) {
			StopCoroutine(delayedReleaseToy);
		}
	}

	private IEnumerator ReleaseToy()
	{
		yield return new WaitForSeconds(1.0f);

		// Toys are taken from child index 0, and reparenting removes each from the pool, so the
		// next release gets the following child. With an empty pool nothing happens and the tool
		// stays.
		if (woodToyPool.childCount > 0) {
			EffectsController.instance.ShowSuccessParticles(Camera.main.WorldToScreenPoint(transform.position));
			Interactable toy = woodToyPool.GetChild(0).GetComponent<Interactable>();
			toy.transform.position = transform.position;
			toy.gameObject.SetActive(true);

			toy.transform.SetParent(SceneLocationController.instance.actualLocation.interactablesGroup);
			// The tool is released from its storage before the toy is stored in that same storage.
			if (interactable.storable.receiverStorage != null) {
				ReceiverStorage receiverStorage = interactable.storable.receiverStorage;
				interactable.storable.ReleaseFromStoring();
				receiverStorage.StoreInteractable(toy.storable);
			}
			GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnSmoke);
			GameManager.instance.soundKit.PlayClip(woodenToyRewardClip);
			
			interactable.disposable.Dispose();
		}
	}

	private void Awake()
	{
		interactable = GetComponentInParent<Interactable>();
	}
}
