using UnityEngine;
using ZenraNia;

public class CharacterSelectionDetector : ReceiverReaction
{
    /* TUTO -> To deselect the characters, the user should drag and drop from the grid to the character trail */

    public CharacterSelectionDock dock;

    public int positionDelta;

    public override bool CheckReactionConditions(Interactable interactable)
    {
        // Prevents not character touch or that is included into character trail
        if (interactableToReact == null && interactable.character && !interactable.character.isCharacterInDock)
        {
            if (dock.slider.dockOpened)
            {
                // Checks if the dock is opened
                return true;
            }
        }
        return false;
    }

    public override bool OnDropOver(Interactable interactable)
    {
        if (interactable == interactableToReact)
        {
            dock.AddCharacterToDock(interactable.character, positionDelta);
            Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.CloseWindow, SoundKitChannel.SFX_CHANNEL);
            interactableToReact = null;
            return true;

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

}
