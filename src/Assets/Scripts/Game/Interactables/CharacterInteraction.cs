/*
 * Base hook for items reacting to a character's body parts. By default it declines every reaction
 * and ignores drags and drops. Subclasses override these methods to react.
 */
using UnityEngine;
using ZenraNia;

public class CharacterInteraction : InteractableProperty {

    private bool characterLook = true;

    /// <summary>
    /// Defaults to true; only subclasses can change it through the protected setter.
    /// </summary>
    public virtual bool shouldCharacterLook
    {
        get
        {
            return characterLook;
        }
        protected set
        {
            this.characterLook = value;
        }
    }

    /// <summary>
    /// Check if the interactable will react with the character extremity.
    /// </summary>
    public virtual bool CheckReactionConditions(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        // Returning false means no body part reacts unless a subclass overrides this.
        return false;
    }

    public virtual void OnDragOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart, bool isCapturedByOtherInteractable = false)
    {}

    public virtual void OnDragExitCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {}
    public virtual bool OnDropOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        return false;
    }
}
