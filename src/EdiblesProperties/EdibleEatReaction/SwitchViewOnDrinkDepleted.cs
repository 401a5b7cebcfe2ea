/*
 * Swaps between a full and a depleted view object when the drink property reports depletion or
 * refill, starting with the full view shown in Awake.
 */
using UnityEngine;

public class SwitchViewOnDrinkDepleted : MonoBehaviour, IDrinkPropertyEvent
{
    public GameObject viewOnDrinkFull;
    public GameObject viewOnDrinkDepleted;


    void IDrinkPropertyEvent.OnDrinkDepleted()
    {
        viewOnDrinkFull.SetActive(false);
        viewOnDrinkDepleted.SetActive(true);
    }

    void IDrinkPropertyEvent.OnDrinkRefill()
    {
        viewOnDrinkFull.SetActive(true);
        viewOnDrinkDepleted.SetActive(false);
    }


    // Private Methods

    private void Awake()
    {
        viewOnDrinkFull.SetActive(true);
        viewOnDrinkDepleted.SetActive(false);
    }
}
