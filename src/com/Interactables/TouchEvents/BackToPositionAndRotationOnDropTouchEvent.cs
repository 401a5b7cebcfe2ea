/*
 * Sends an item back to where it stood at Start once a touch ends: it jumps back while its view
 * rotates back over half a second, and it stays busy until the rotation completes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using DG.Tweening;

public class BackToPositionAndRotationOnDropTouchEvent : TouchEvent
{
    Interactable interactable;

    Vector3 startingPosition;
    Vector3 startingRotation;

    public override bool OnTouchEnded(PointerEventData eventData)
    {
        interactable.SetBusy(true);

        interactable.transform.DOJump(startingPosition, 1, 1, 0.5f).SetEase(Ease.OutQuad);
        interactable.view.transform.DORotate(startingRotation, 0.5f).OnComplete(() =>
        {
            EndRestoringPositionAndRotation();
        });

        // Gravity off and velocity zeroed keep physics from pulling the item away during the jump.
        interactable.interactableRigidbody.useGravity = false;
        interactable.interactableRigidbody.velocity = Vector3.zero;

        return false;
    }

    void EndRestoringPositionAndRotation()
    {
        interactable.SetBusy(false);
    }

    void Start()
    {
        interactable = GetComponent<Interactable>();

        startingPosition = interactable.transform.position;
        startingRotation = interactable.view.transform.rotation.eulerAngles;
    }
}
