/*
 * Passes gear store and release events to the gear engine as the battery version does. On release
 * it also sets emptyGear to a fixed local rotation.
 */
using UnityEngine;

public class Experiment6_GearStorageEvents : MonoBehaviour, IStorageEvent
{
    public Experiment6_GearEngine gearEngine;

    void IStorageEvent.OnReleasedInteractable(Interactable interactable)
    {
        gearEngine.OnExperimentStoringEvent(interactable.storable.storableType, false);
        gearEngine.emptyGear.localRotation = Quaternion.Euler(new Vector3(0f, -180f, -30f));
    }

    void IStorageEvent.OnStoredInteractable(Interactable interactable, bool isStart)
    {
        gearEngine.OnExperimentStoringEvent(interactable.storable.storableType, true);
    }
}
