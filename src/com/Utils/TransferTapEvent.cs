/*
 * Forwards each pointer click on this object to transferTarget, running its click handlers through
 * ExecuteEvents with the same event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TransferTapEvent : MonoBehaviour, IPointerClickHandler
{
    public GameObject transferTarget;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        ExecuteEvents.Execute<IPointerClickHandler>(transferTarget, eventData, ExecuteEvents.pointerClickHandler);
    }
}
