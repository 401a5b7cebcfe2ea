/*
 * While a hair brush is held over a free head, the character's haircut changes once per second
 * with success particles and a sound, until the brush leaves or is dropped.
 * CheckReactionConditions claims one character at a time. OnDragOverCharacter starts the repeating
 * coroutine only once, because isWaitingForHaircut guards it, and StopChangingHaircut ends the
 * loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenraNia;

public class HairBrushCharacterInteraction : CharacterInteraction
{

    CharacterProperty characterToReact;
    IEnumerator changeHaircutDelayed;
    bool isWaitingForHaircut;

    public override bool CheckReactionConditions(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        // Stores the character here, so later checks refuse other characters until an exit or a
        // drop clears it.
        if (receiverBodyPart == CharacterBodyPart.Head && characterToReact == null && character.headInteractable == null)
        {
            this.characterToReact = character;
            return true;
        }

        return false;
    }

    public override void OnDragOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart, bool isCapturedByOtherInteractable = false)
    {
        if (this.characterToReact == character && !isWaitingForHaircut)
        {
            isWaitingForHaircut = true;
            this.changeHaircutDelayed = ChangeHaircut();
            StartCoroutine(this.changeHaircutDelayed);
        }
    }

    public override void OnDragExitCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        if (this.characterToReact == character)
        {
            StopChangingHaircut();
            this.characterToReact = null;
        }
    }

    public override bool OnDropOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        if (this.characterToReact == character)
        {
            StopChangingHaircut();
            this.characterToReact = null;
        }
        // Always returns false, so a drop never counts as handled by the brush.
        return false;
    }

    void StopChangingHaircut()
    {
        isWaitingForHaircut = false;
        if (changeHaircutDelayed != null)
            StopCoroutine(changeHaircutDelayed);
    }

    IEnumerator ChangeHaircut()
    {
        yield return new WaitForSeconds(1);
        if (characterToReact != null)
        {
            EffectsController.instance.ShowSuccessParticles(Camera.main.WorldToScreenPoint(transform.position));
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnSuccess);
            characterToReact.appearance.ToggleHaircut();
        }
        // Restarts itself and keeps the new enumerator, so the StopCoroutine call in
        // StopChangingHaircut stops the cycle that is currently running.
        changeHaircutDelayed = ChangeHaircut();
        StartCoroutine(changeHaircutDelayed);
    }
}
