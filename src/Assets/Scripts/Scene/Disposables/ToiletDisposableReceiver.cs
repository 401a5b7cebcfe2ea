/*
 * Receiver that accepts an interactable with a disposable part while no other item is pending, and
 * disposes it when it is dropped. Toilet paper is then moved into the dispenser's paper group at
 * its local origin, and the dispenser view is refreshed.
 */
using UnityEngine;

public class ToiletDisposableReceiver : ReceiverReaction
{
    public ToiletPaperDispenser paperDispenser;

    #region implemented abstract members of ReceiverReaction

    public override bool CheckReactionConditions(Interactable interactable)
    {
        // Refuses any item without a disposable part, and any item while another is pending.
        if (interactableToReact == null && interactable.disposable)
        {
            return true;
        }

        return false;
    }

    public override void OnDragExit(Interactable interactable)
    {
        // Only the pending item clears the slot; leaving with another item changes nothing.
        if (interactableToReact == interactable)
        {
            interactableToReact = null;
        }
    }

    public override bool OnDropOver(Interactable interactable)
    {
        if (interactableToReact == interactable)
        {
            interactable.disposable.Dispose();

            if (interactable.interactableType == InteractableType.ToiletPaper)
            {
                interactable.transform.SetParent(paperDispenser.paperGroup);
                interactable.transform.localPosition = Vector3.zero;
                paperDispenser.UpdateView();
            }

            // Clears the pending slot so the next item can be accepted.
            interactableToReact = null;
            return true;
        }

        return false;
    }

    public override void OnDropWithoutReaction(Interactable interactable)
    {
    }

    #endregion
}
