/*
 * Takes an interactable out of play by notifying each IDisposableEvent on the same object before
 * and after, freezing its physics, making its collider a trigger, stopping its tweens and
 * deactivating it.
 */
using DG.Tweening;
using UnityEngine;

public class DisposableProperty : InteractableProperty
{
	public DisposableType disposableType;

	IDisposableEvent[] disposableEvents;

	public void Dispose()
	{
        foreach(var disposableEvent in disposableEvents)
        {
            disposableEvent.OnDisposeStart();
        }

		this.interactable.SetBusy (true);
		this.interactable.interactableRigidbody.isKinematic = true;
        this.interactable.interactableRigidbody.velocity = Vector3.zero;
		this.interactable.surfaceCollider.isTrigger = true;

        // Stops tweens on both root and view without snapping them to their end values.
        DOTween.Kill(this.interactable.transform, false);
        DOTween.Kill(this.interactable.view.transform, false);

		this.interactable.gameObject.SetActive(false);

        // End handlers run after deactivation, so one of them can bring the object back.
        foreach(var disposableEvent in disposableEvents)
        {
            disposableEvent.OnDisposeEnd();
        }
	}

    public override void Awake()
    {
        base.Awake();

        disposableEvents = GetComponents<IDisposableEvent>();
    }
}
