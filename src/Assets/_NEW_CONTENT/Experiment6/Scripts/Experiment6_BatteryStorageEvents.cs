/*
 * Passes battery store and release events to the gear engine, with the item's storable type and
 * true on store or false on release.
 */
using UnityEngine;

public class Experiment6_BatteryStorageEvents : MonoBehaviour, IStorageEvent
{
    public Experiment6_GearEngine gearEngine;

    void IStorageEvent.OnReleasedInteractable(Interactable interactable)
    {
        gearEngine.OnExperimentStoringEvent(interactable.storable.storableType, false);
    }

    void IStorageEvent.OnStoredInteractable(Interactable interactable, bool isStart)
    {
        gearEngine.OnExperimentStoringEvent(interactable.storable.storableType, true);
    }
}
