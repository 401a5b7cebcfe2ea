/*
 * Returns this food to the conveyor controller's stock when its disposal ends; the disposal start
 * step does nothing.
 */
using UnityEngine;

public class ConveyorFood : MonoBehaviour, IDisposableEvent
{
    public ConveyorController conveyorController;

    void IDisposableEvent.OnDisposeStart()
    {
        
    }

    void IDisposableEvent.OnDisposeEnd()
    {
        conveyorController.AddFoodToStock(this);
    }
}
