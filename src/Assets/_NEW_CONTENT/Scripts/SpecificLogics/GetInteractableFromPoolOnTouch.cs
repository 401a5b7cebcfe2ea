/*
 * On begin-drag, takes the first pooled interactable and activates it. It moves the interactable
 * out of the pool into the current location's interactables group, turns on physics and a solid
 * collider, and hands over the touch so the drag continues on it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZenraNia;

public class GetInteractableFromPoolOnTouch : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    public Transform pool;


    /// <summary>
    /// Left empty because Unity sends begin-drag only to objects that also handle drag.
    /// </summary>
    void IDragHandler.OnDrag(PointerEventData eventData)
    {

    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        if (pool.childCount > 0)
        {
            Interactable interactable = pool.GetChild(0).gameObject.GetComponent<Interactable>();

            interactable.gameObject.SetActive(true);
            interactable.transform.SetParent(SceneLocationController.instance.actualLocation.interactablesGroup);

            interactable.interactableRigidbody.isKinematic = false;

            interactable.surfaceCollider.isTrigger = false;

            interactable.SetBusy(false);

            Interactable.TransferTouch(eventData, interactable.gameObject);
        }
    }
}
