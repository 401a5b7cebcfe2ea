/*
 * Hides each interactable stored in this box, along with its BoardReceiver child, and shows both
 * again on release. The plank view is shown whenever the sibling ReceiverStorage holds at least
 * one item.
 */
using UnityEngine;
using UnityEngine.Events;

public class WoodBox : MonoBehaviour, IStorageEvent
{
	public GameObject plankView;

	private ReceiverStorage storage;

	void IStorageEvent.OnReleasedInteractable(Interactable interactable)
	{
		interactable.view.gameObject.SetActive(true);

		// Find looks only at direct children named exactly BoardReceiver; if there is none it
		// returns null and the .gameObject access throws.
		interactable.transform.Find("BoardReceiver").gameObject.SetActive(true);

		UpdateView();
	}

	void IStorageEvent.OnStoredInteractable(Interactable interactable, bool isStart)
	{
		// isStart skips the smoke particles for items placed in the box at scene start.
		if (!isStart) {
			EffectsController.instance.ShowSmokeParticles(Camera.main.WorldToScreenPoint(transform.position));
		}

		interactable.view.gameObject.SetActive(false);

		interactable.transform.Find("BoardReceiver").gameObject.SetActive(false);

		UpdateView();
	}

	private void UpdateView()
	{
		plankView.SetActive(storage.numInteractablesStored > 0);
	}

	private void Awake()
	{
		storage = GetComponent<ReceiverStorage>();
	}
}
