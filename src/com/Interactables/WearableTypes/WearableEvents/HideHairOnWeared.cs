/*
 * Calls UpdateHairWithHat on the wearer's appearance with false when the item is worn and true
 * when it is released.
 */
using UnityEngine;
using ZenraNia;

public class HideHairOnWeared : MonoBehaviour, IWearableEvents
{
    void IWearableEvents.OnReleaseFromWearing(CharacterProperty character)
    {
        character.appearance.UpdateHairWithHat(true);
    }

    void IWearableEvents.OnWearing(CharacterProperty character)
    {
        character.appearance.UpdateHairWithHat(false);
    }
}
