using UnityEngine;

public class SwitchViewOnStorableEvent : MonoBehaviour, IStorableEvent
{
    public GameObject viewOnStored;
    public GameObject viewOnReleased;

    void Awake()
    {
        viewOnStored.gameObject.SetActive(false);
        viewOnReleased.gameObject.SetActive(true);
    }

    void IStorableEvent.OnReleased(ReceiverStorage storage)
    {
        viewOnStored.gameObject.SetActive(false);
        viewOnReleased.gameObject.SetActive(true);
    }

    void IStorableEvent.OnStored(ReceiverStorage storage)
    {
        viewOnStored.gameObject.SetActive(true);
        viewOnReleased.gameObject.SetActive(false);
    }
}
