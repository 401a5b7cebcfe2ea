/*
 * Moves a food item into the stock by parenting it to foodStock and placing it at the stock's
 * local origin.
 */
using UnityEngine;

public class ConveyorController : MonoBehaviour
{
    public Transform foodStock;

    public void AddFoodToStock(ConveyorFood food)
    {
        food.transform.SetParent(foodStock);
        food.transform.localPosition = Vector3.zero;
    }
}
