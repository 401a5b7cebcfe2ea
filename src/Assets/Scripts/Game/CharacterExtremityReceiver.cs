/*
 * Lets one body part of a character react to an interactable dragged over it.
 * CheckReactionConditions picks the first CharacterInteraction of that interactable that accepts
 * this character and body part, and the later drag callbacks go to that interaction. Those
 * callbacks act only when the interactable matches interactableToReact, the field inherited from
 * ReceiverReaction. A successful drop or a drag exit clears that field and the chosen interaction.
 * While a wearable hovers over an arm whose hand is empty, and no other receiver has captured it,
 * the character looks at that hand until exit or drop.
 */
using UnityEngine;
using ZenraNia;

public class CharacterExtremityReceiver : ReceiverReaction {

    public CharacterBodyPart receiverBodyPart;

    CharacterProperty character;
    CharacterInteraction actualCharacterInteraction;
    Interactable interactableWatched;

    public override bool CheckReactionConditions(Interactable interactable)
    {
        // A character never reacts to its own interactable, and it does not react at all while
        // docked.
        if (interactable == this.character.interactable)
            return false;

        if (character.isCharacterInDock)
            return false;

        // A new interaction is looked for only when none is active, so a second interactable is
        // refused until the first is cleared.
        if (this.interactableToReact == null && interactable.characterInteractions.Length > 0)
        {
            foreach (CharacterInteraction interaction in interactable.characterInteractions)
            {
                if (interaction.CheckReactionConditions(this.character, this.receiverBodyPart))
                {
                    actualCharacterInteraction = interaction;
                    return true;
                }
            }
        }
        return false;
    }

    public override bool OnDropOver(Interactable interactable)
    {
        if (this.interactableToReact == interactable)
        {
            character.stateController.StopLookingHand();
            // State is cleared only when the interaction accepts the drop; if it returns false,
            // the same interaction stays active.
            if (actualCharacterInteraction.OnDropOverCharacter(this.character, this.receiverBodyPart))
            {
                this.interactableToReact = null;
                this.actualCharacterInteraction = null;
                return true;
            }
        }
        return false;
    }

    public override void OnDragExit(Interactable interactable)
    {
        if (this.interactableToReact == interactable)
        {
            character.stateController.StopLookingHand();
            actualCharacterInteraction.OnDragExitCharacter(this.character, this.receiverBodyPart);
            this.interactableToReact = null;
            this.actualCharacterInteraction = null;
        }
    }

    public override bool OnDragOver(Interactable interactable, bool isCapturedByOtherReceiver = false)
    {
        if (this.interactableToReact == interactable)
        {
            if (interactable.wearable && this.receiverBodyPart == CharacterBodyPart.LeftArm
                && character.leftHandInteractable == null && !isCapturedByOtherReceiver)
            {
                character.stateController.LookAtHand(this.receiverBodyPart);
            }
            else if (interactable.wearable && this.receiverBodyPart == CharacterBodyPart.RightArm
                && character.rightHandInteractable == null && !isCapturedByOtherReceiver)
            {
                character.stateController.LookAtHand(this.receiverBodyPart);
            }
                
            actualCharacterInteraction.OnDragOverCharacter(this.character, this.receiverBodyPart, isCapturedByOtherReceiver);
            return true;
        }
        return false;
    }

    void Awake()
    {
        character = GetComponentInParent<CharacterProperty>();
    }
}
