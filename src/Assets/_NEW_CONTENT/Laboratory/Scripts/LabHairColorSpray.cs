/*
 * Reacts only over a character's head. There it asks the character's CharacterFlaskHairColor to
 * restore the hair color, and shows success particles at the spray's screen position when that
 * call returns true.
 */
using UnityEngine;
using ZenraNia;

public class LabHairColorSpray : CharacterInteraction
{
    public override bool CheckReactionConditions(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        if (receiverBodyPart == CharacterBodyPart.Head)
        {
            return true;
        }

        return false;
    }

    public override void OnDragOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart, bool isCapturedByOtherInteractable = false)
    {
        if (character.GetComponent<CharacterFlaskHairColor>().RestoreHairColor() == true)
        {
            EffectsController.instance.ShowSuccessParticles(Camera.main.WorldToScreenPoint(transform.position));
        }
    }
}
