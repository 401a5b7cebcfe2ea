/*
 * Lets an item be fed to a character: dragging it over the face opens the mouth, and dropping it
 * there freezes the item, moves and shrinks it into the mouth over 0.5 s, then resets it and hands
 * it to its disposable. CheckReactionConditions accepts only the face, a character for which
 * CheckIfStandOrSit(Eating) holds, and an age listed in supportedAges. OnDropOverCharacter turns
 * off physics, colliders, the trigger and touch detection, and moves the view to the top layer;
 * DisposeEdible undoes all of that, but restores physics and touch only when disposable is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class EdibleProperty : CharacterInteraction
{
    public CharacterAge[] supportedAges;


    // Overriden From CharacterInteraction

    public override bool shouldCharacterLook { get => false; protected set => base.shouldCharacterLook = value; }


    // Overriden Methods

    public override bool CheckReactionConditions(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        // An empty supportedAges array rejects every character; one matching entry is enough to
        // return true.
        if (receiverBodyPart == CharacterBodyPart.Face && character.stateController.CheckIfStandOrSit(CharacterState.Eating))
        {
            foreach (var item in supportedAges)
            {
                if (item == character.characterAge)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public override void OnDragOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart, bool isCapturedByOtherInteractable = false)
    {
        // Checking isOpeningMouth first keeps repeated drag-over calls from setting the same state
        // again.
        if (receiverBodyPart == CharacterBodyPart.Face && !character.stateController.isOpeningMouth)
        {
            character.stateController.SetState(CharacterState.OpeningMouth);
        }
    }

    public override void OnDragExitCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        // Release mouth state if Interactable drag exit character mouth and character state was changed
        if (receiverBodyPart == CharacterBodyPart.Face && character.stateController.isOpeningMouth)
        {
            character.stateController.SetState(character.stateController.characterState);
        }
    }

    public override bool OnDropOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        if (receiverBodyPart == CharacterBodyPart.Face)
        {
            // Set interactable behaviour
            interactable.SetBusy(true);
            // Kinematic with zero velocity and no gravity, the body cannot pull the item away
            // while the tweens move it.
            interactable.interactableRigidbody.useGravity = false;
            interactable.interactableRigidbody.velocity = Vector3.zero;
            interactable.interactableRigidbody.isKinematic = true;
            interactable.surfaceCollider.enabled = false;
            interactable.betweenInteractablesTrigger.enabled = false;
            interactable.touchDetector.SetActive(false);
            // onTopLayer is swapped back to oldLayer in DisposeEdible.
            Interactable.SetViewLayer(interactable.view, interactable.onTopLayer);

            // Feedback to character
            Vector3 eatenCookiePosition = (character.containerMouth.position + new Vector3(0.0f, 0.2f, -0.35f));

            character.stateController.SetState(CharacterState.Eating);

            // Both tweens last 0.5 s; only the scale tween's completion calls DisposeEdible.
            // Example: a mouth at (1, 2, 0) gives a target of (1, 2.2, -0.35).
            interactable.view.transform.DOMove(eatenCookiePosition, 0.5f);
            interactable.view.transform.DOScale(Vector3.zero, 0.5f).OnComplete(DisposeEdible);

            // Only a face drop returns true; any other body part returns false with nothing
            // changed.
            return true;
        }

        return false;
    }


    // Private Methods

    private void DisposeEdible()
    {
        // The layer is restored even with no disposable, though the physics and touch settings
        // then stay off and the view stays scaled to zero.
        Interactable.SetViewLayer(interactable.view, interactable.oldLayer);
        if (interactable.disposable != null)
        {
            interactable.interactableRigidbody.useGravity = true;
            interactable.interactableRigidbody.velocity = Vector3.zero;
            interactable.interactableRigidbody.isKinematic = false;
            interactable.surfaceCollider.enabled = true;
            interactable.betweenInteractablesTrigger.enabled = true;
            interactable.touchDetector.SetActive(true);
            // Dispose interactable for take next action
            interactable.view.transform.localPosition = Vector3.zero;
            // Position and scale are reset before Dispose, so a reused view starts at full size at
            // the origin.
            interactable.view.transform.localScale = Vector3.one;
            interactable.disposable.Dispose();
        }
    }
}
