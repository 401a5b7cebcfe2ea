/*
 * Reacts to a dragged interactable that carries a character, but only while no other interactable
 * is pending in interactableToReact. Dropping that same interactable boards its character on the
 * bus and clears the pending one. Dragging it away only clears it.
 */
using UnityEngine;

public class SchoolBusCharacterReceiver : ReceiverReaction
{
    public SchoolBus schoolBus;

    public override bool CheckReactionConditions(Interactable interactable)
    {
        if(interactableToReact == null && interactable.character != null)
            return true;
        return false;
    }

    public override bool OnDropOver(Interactable interactable)
    {
        if(interactable == interactableToReact)
        {
            schoolBus.OnCharacterDropOnBus(interactable.character);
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
