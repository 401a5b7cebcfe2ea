/*
 * Swaps between two views as the item is worn or taken off: the wearing view shows only while
 * worn, and Awake starts in the released state.
 */
using UnityEngine;

public class SwitchViewOnWearableEvent : MonoBehaviour, IWearableEvents
{
    public GameObject viewOnWearing;
    public GameObject viewOnReleased;

    void Awake()
    {
        viewOnWearing.SetActive(false);
        viewOnReleased.SetActive(true);
    }

    void IWearableEvents.OnReleaseFromWearing(CharacterProperty character)
    {
        viewOnWearing.SetActive(false);
        viewOnReleased.SetActive(true);
    }

    void IWearableEvents.OnWearing(CharacterProperty character)
    {
        viewOnWearing.SetActive(true);
        viewOnReleased.SetActive(false);
    }
}
