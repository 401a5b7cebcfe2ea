/*
 * Reacts to colored flasks dragged over the beaker. The first pass of a given flask plays its
 * serving animation and sets the beaker content to that flask's color. The exit and drop handlers
 * only clear interactableToReact when it is the same interactable.
 */
using UnityEngine;

public class LabBeakerFlasketReceiver : ReceiverReaction
{
    public LabBeakerStorableEvents beaker;

    private LabFlask labFlask;

    public override bool CheckReactionConditions(Interactable interactable)
    {
        if (interactable.interactableType == InteractableType.LabColoredFlasket)
        {
            return true;
        }

        return false;
    }

    public override bool OnDragOver(Interactable interactable, bool isCapturedByOtherReceiver = false)
    {
        if (interactable.interactableType == InteractableType.LabColoredFlasket)
        {
            LabFlask newLabFlask = interactable.GetComponent<LabFlask>();

            // labFlask holds the last flask served, and no other handler clears it. Dragging the
            // same flask over again does nothing until a different flask has been served.
            if (newLabFlask != null && labFlask != newLabFlask)
            {
                labFlask = newLabFlask;

                newLabFlask.ShowServingAnimation();

                beaker.SetContent(newLabFlask.flasketColor);

                return true;
            }
        }

        return false;
    }

    public override void OnDragExit(Interactable interactable)
    {
        if (interactable == interactableToReact)
        {
            interactableToReact = null;
        }
    }

    public override bool OnDropOver(Interactable interactable)
    {
        if (interactable == interactableToReact)
        {
            interactableToReact = null;
        }

        return false;
    }

    public override void OnDropWithoutReaction(Interactable interactable)
    {
        if (interactable == interactableToReact)
        {
            interactableToReact = null;
        }
    }
}
