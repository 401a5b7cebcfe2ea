/*
 * Swaps between two views as an item is stored or released: the stored view shows only while
 * stored, and Awake starts in the released state.
 */
using UnityEngine;

public class SwitchViewOnStorableEvent : MonoBehaviour, IStorableEvent
{
    public GameObject viewOnStored;
    public GameObject viewOnReleased;

    void Awake()
    {
        viewOnStored.SetActive(false);
        viewOnReleased.SetActive(true);
    }

    void IStorableEvent.OnReleased(ReceiverStorage storage)
    {
        viewOnStored.SetActive(false);
        viewOnReleased.SetActive(true);
    }

    void IStorableEvent.OnStored(ReceiverStorage storage)
    {
        viewOnStored.SetActive(true);
        viewOnReleased.SetActive(false);
    }
}
