/*
 * Forwards the start of a drag on this touch area to the parent ReceiverStorage, which hands a
 * stored item to the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StorageTouchDetector : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    ReceiverStorage receiverStorage;

    /// <summary>
    /// Left empty on purpose: Unity's event system sends begin-drag only to objects that also
    /// handle drag.
    /// </summary>
    void IDragHandler.OnDrag(PointerEventData eventData)
    {
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        receiverStorage.ReleaseStoredInteractable(eventData);
    }

    void Awake()
    {
        receiverStorage = GetComponentInParent<ReceiverStorage>();
    }
}
