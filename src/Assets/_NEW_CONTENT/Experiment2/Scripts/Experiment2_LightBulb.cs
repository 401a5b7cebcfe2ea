/*
 * Switches the bulb's light object on while a battery is stored and off when it is released, and
 * keeps isBatteryAttached in step so the tap hint can read it.
 */
using UnityEngine;

public class Experiment2_LightBulb : MonoBehaviour, IStorageEvent
{
    public bool isBatteryAttached { get; private set; }

    public GameObject lightBulbLight;

    void IStorageEvent.OnReleasedInteractable(Interactable interactable)
    {
        isBatteryAttached = false;
        lightBulbLight.SetActive(false);
    }

    void IStorageEvent.OnStoredInteractable(Interactable interactable, bool isStart)
    {
        isBatteryAttached = true;
        lightBulbLight.SetActive(true);
    }

    private void Start()
    {
        lightBulbLight.SetActive(false);
    }
}
