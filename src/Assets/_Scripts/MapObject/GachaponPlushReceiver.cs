/*
 * Accepts one gachapon plush at a time. A plush dragged over the receiver claims the slot.
 * Dropping that plush shows smoke at its screen position and returns it to the gachapon. Dragging
 * it away frees the slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GachaponPlushReceiver : ReceiverReaction
{
    public override bool CheckReactionConditions(Interactable interactable)
    {
        // Returns false while another interactable already holds the slot, or when this one has no
        // GachaponPlush component.
        if(interactableToReact == null && interactable.GetComponent<GachaponPlush>() != null)
            return true;
        return false;
    }

    public override void SetInteractableToReact(Interactable interactable)
    {
        interactableToReact = interactable;
    }

    public override bool OnDropOver(Interactable interactable)
    {
        if(interactable == interactableToReact)
        {
            EffectsController.instance.ShowSmokeParticles(Camera.main.WorldToScreenPoint(interactable.transform.position));
            interactable.GetComponent<GachaponPlush>().SetInGachapon();
            // Frees the slot so another plush can be accepted next.
            SetInteractableToReact(null);
            return true;
        }
        return false;
    }

    public override void OnDragExit(Interactable interactable)
    {
        if(interactable == interactableToReact)
        {
            SetInteractableToReact(null);
        }
    }
}
