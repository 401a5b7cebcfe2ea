/*
 * Brings a disposed interactable back at the position and view rotation recorded in Awake, growing
 * it from a squashed scale with an elastic tween. When the tween completes, the body becomes
 * non-kinematic, gravity returns to its starting setting, the collider is solid again and the busy
 * state is cleared, undoing what Dispose set.
 */
using UnityEngine;
using DG.Tweening;

public class RespawnAfterDisposed : MonoBehaviour, IDisposableEvent
{
    Interactable interactable;
    Vector3 initialPosition;
    Vector3 initialRotation;
    /// <summary>
    /// Captured in Awake, before any disposal, so the respawned body gets the gravity setting it
    /// began with.
    /// </summary>
    bool useGravityOnStart;

    void IDisposableEvent.OnDisposeStart()
    {
    }

    void IDisposableEvent.OnDisposeEnd()
    {
        interactable.gameObject.SetActive(true);

        interactable.transform.position = initialPosition;
        interactable.view.transform.localRotation = Quaternion.Euler(initialRotation);
        interactable.view.transform.localScale = new Vector3(0.4f, 0.8f, 0.4f);
        interactable.view.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic).OnComplete(AfterRespawn);
    }

    void AfterRespawn()
    {
        interactable.interactableRigidbody.isKinematic = false;
        interactable.interactableRigidbody.useGravity = useGravityOnStart;
        interactable.surfaceCollider.isTrigger = false;
        // Until this runs the item stays kinematic and busy for the whole grow tween.
        interactable.SetBusy(false);
    }

    void Awake()
    {
        interactable = GetComponent<Interactable>();
        useGravityOnStart = interactable.interactableRigidbody.useGravity;
        initialPosition = transform.position;
        initialRotation = interactable.view.transform.localRotation.eulerAngles;
    }
}
