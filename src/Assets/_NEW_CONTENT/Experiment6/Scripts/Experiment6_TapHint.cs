/*
 * Passes each pointer click on this object to the gear engine's ShowHint, which applies its own
 * cooldown.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Experiment6_TapHint : MonoBehaviour, IPointerClickHandler
{
    public Experiment6_GearEngine gearEngine;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        gearEngine.ShowHint();
    }
}
