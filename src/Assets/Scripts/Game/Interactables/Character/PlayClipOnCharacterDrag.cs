/*
 * Plays a clip when dragged over a character that passes the optional age and body part filters,
 * where None matches anything. After a clip starts, no other clip can play for 3 seconds.
 */
using UnityEngine;
using ZenraNia;
using DG.Tweening;

public class PlayClipOnCharacterDrag : CharacterInteraction {

    public CharacterAge characterAge;
    public CharacterBodyPart characterBodyPart;
    public AudioClip clipOnCharacterDrag;

    bool isPlayingSound;

    public override bool CheckReactionConditions(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        if (characterAge != CharacterAge.None && characterAge != character.characterAge)
            return false;

        if (characterBodyPart != CharacterBodyPart.None && characterBodyPart != receiverBodyPart)
            return false;

        return true;
    }

    public override void OnDragOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart, bool isCapturedByOtherInteractable = false)
    {
        if (clipOnCharacterDrag != null && !isPlayingSound)
        {
            isPlayingSound = true;
            GameManager.instance.soundKit.PlayClip(clipOnCharacterDrag);
            // The final true makes the 3-second delay ignore Time.timeScale, so the delay still
            // runs out while the game is paused.
            DOVirtual.DelayedCall(3f, () => { RestoreSound(); }, true);
        }
    }

    void RestoreSound()
    {
        isPlayingSound = false;
    }
}
