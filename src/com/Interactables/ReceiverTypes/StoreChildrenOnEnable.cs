/*
 * When enabled, stores each child item that fits into the linked storage, clearing its busy state
 * and resetting its physics first; children that do not fit stay in place.
 */
using UnityEngine;

public class StoreChildrenOnEnable : MonoBehaviour
{
    public ReceiverStorage storage;

    void OnEnable()
    {
        int childCount = transform.childCount;
        int next = 0;

        // Each stored child is reparented away and later children shift down, so next advances
        // only past skipped children.
        for (int i = 0; i < childCount; i++)
        {
            Interactable child = transform.GetChild(next).GetComponent<Interactable>();

            if (storage.CheckFreeSpace(child))
            {
                child.SetBusy(false);
                child.interactableRigidbody.isKinematic = false;
                child.interactableRigidbody.velocity = Vector3.zero;
                child.surfaceCollider.isTrigger = false;
                child.gameObject.SetActive(true);

                storage.StoreInteractable(child.storable, true);
            }
            else next++;
        }
    }
}
