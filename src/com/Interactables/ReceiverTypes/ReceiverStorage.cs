/*
 * Holds draggable items in slots grouped by size and takes part in the receiver drag protocol. A
 * drag first claims an item through CheckReactionConditions, the drop then stores it in the lowest
 * empty slot of its size group, and a drag on the storage's touch detector hands a non-busy stored
 * item back to the pointer. The stored count, the held size and the touch-collider list change
 * together on each store and release. Every IStorageEvent component on this object is told of
 * both.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using ZenraNia;

public class ReceiverStorage : ReceiverReaction
{
    /// <summary>
    /// Each destination holds one child Transform per slot; a slot counts as empty while it has no
    /// children, and a stored item is parented under its slot.
    /// </summary>
    [Header("Storage Groups by Size")]
    public Transform destinationBooks;
    public Transform destinationSmall;
    public Transform destinationMedium;
    public Transform destinationLarge;
    public Transform destinationExtraLarge;
    public Transform destinationCostumes;

    [Space(12)]
    [ Header("Position Delta When Released")] 
    public Vector3 positionDeltaOnRelease;

    /// <summary>
    /// Each entry is stored in Start with isStart set, in array order, so earlier entries of the
    /// same size take lower slots.
    /// </summary>
    [Space(12)] 
    [ Header("Interactables Stored On Start")]
    public StorableProperty[] interactablesStoredOnStart;

    public bool resetPositionsOnStart;

    /// <summary>
    /// The store clip is optional and silent when unset, while a missing release clip falls back to
    /// the scene's drag sound.
    /// </summary>
    [Space(12)] 
    [Header("Storage Audio Clips")]
    public AudioClip onStoredInteractableClip;
    public AudioClip onReleasedInteractableClip;

    /// <summary>
    /// Compared with the item's storable type in CheckReactionConditions; Both accepts either type,
    /// except exclusive items whose own type is not Both.
    /// </summary>
    [Space(12)]
    [Header("Storage Type")]
    public StorableType storageType;

    /// <summary>
    /// Optional; when set, each stored item has its own touch detector turned off so drags reach
    /// this one, and SetStoredCollidersState toggles it along with theirs.
    /// </summary>
    [Space(12)]
    [Header("Use Receiver Touch Detector")]
    public Collider touchDetector;

    [Space(12)]
    [Header("Ignore Storable Properties")]
    public bool ignoreStorableProperties;

    /// <summary>
    /// Touch-detector colliders of the items now held, kept in step with numInteractablesStored by
    /// AddStorable and RemoveStorable.
    /// </summary>
    List<Collider> storedTouchColliders = new List<Collider>();

    public int numInteractablesStored { get; private set; }

    IStorageEvent[] storageEvents;

    /// <summary>
    /// Size of the items currently held, or StorableSize.Null when empty; CheckFreeSpace uses it so
    /// a drag is accepted only for the size already held.
    /// </summary>
    StorableSize storedInteractableSize;

    /// <summary>
    /// A true result also claims the item in interactableToReact, which the other drag callbacks
    /// compare against; while one item is claimed, every other is refused.
    /// </summary>
    public override bool CheckReactionConditions(Interactable interactable)
    {
        if (interactableToReact != null)
        {
            return false;
        }

        // The item needs a storable part that is not already stored, and its size group needs an
        // empty slot compatible with what is held.
        if (interactable.storable && !interactable.storable.isStored && CheckFreeSpace(interactable))
        {

            //If both are the same or Storable Type is both(0)
            if (this.storageType == interactable.storable.storableType || this.storageType == StorableType.Both)
            {

                //The interactable is not exclusive or if the ReceiverStorage storage type is the same as the Interactable
                if (!interactable.storable.exclusive || interactable.storable.storableType == this.storageType)
                {
                    // Example: a Both storage refuses an exclusive item of another type, but a
                    // storage of that exact type accepts it.
                    interactableToReact = interactable;

                    return true;
                }

            }

        }

        return false;
    }

    /// <summary>
    /// Only the claimed item is reported as reacting; the isCapturedByOtherReceiver flag is not
    /// consulted.
    /// </summary>
    public override bool OnDragOver(Interactable interactable, bool isCapturedByOtherReceiver = false)
    {
        if (interactable == interactableToReact)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stores the claimed item, then drops the claim so the next drag is checked afresh.
    /// </summary>
    public override bool OnDropOver(Interactable interactable)
    {
        if (interactableToReact == interactable)
        {
            StoreInteractable(interactable.storable);

            interactableToReact = null;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Dropping the claim here matters, since while it is held CheckReactionConditions refuses
    /// every later item.
    /// </summary>
    public override void OnDragExit(Interactable interactable)
    {
        if (interactableToReact == interactable)
        {
            interactableToReact = null;
        }
    }

    /// <summary>
    /// Same claim reset as OnDragExit, for a drop that ended without a reaction.
    /// </summary>
    public override void OnDropWithoutReaction(Interactable interactable)
    {
        if (interactableToReact == interactable)
        {
            interactableToReact = null;
        }
    }

    /// <summary>
    /// Shows or hides the touch-detector objects of all stored items, and this storage's own
    /// detector if set, by activating or deactivating their GameObjects.
    /// </summary>
    public void SetStoredCollidersState(bool isEnabled)
    {
        foreach (Collider storedTouchCollider in storedTouchColliders)
        {
            storedTouchCollider.gameObject.SetActive(isEnabled);
        }
        if (touchDetector != null)
        {
            touchDetector.gameObject.SetActive(isEnabled);
        }
    }

    /// <summary>
    /// Picks the item with GetStoredInteractable, plays a sound, re-enables that item's touch
    /// detector and passes the running pointer drag to it; the count and slot stay unchanged here,
    /// which OnReleasedStorable updates.
    /// </summary>
    public void ReleaseStoredInteractable(PointerEventData eventData)
    {
        if (numInteractablesStored <= 0)
        {
            return;
        }

        Interactable interactable = GetStoredInteractable();

        // Null when nothing non-busy is stored; then no sound plays and no touch is transferred.
        if (interactable != null)
        {
            if (onReleasedInteractableClip != null)
            {
                GameManager.instance.soundKit.PlayClip(onReleasedInteractableClip, SoundKitChannel.SFX_CHANNEL);
            }
            else
            {
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnDrag, SoundKitChannel.SFX_CHANNEL);
            }

            // Turned back on before the transfer, as StoreInteractable turns it off whenever this
            // storage has its own touch detector.
            interactable.touchDetector.SetActive(true);
            Interactable.TransferTouch(eventData, interactable.gameObject);
        }
    }

    /// <summary>
    /// Undoes a store: moves the item under the current scene location, removes its collider and
    /// count, marks it as in no slot with -1, and lifts the size restriction once the storage is
    /// empty.
    /// </summary>
    public void OnReleasedStorable(Interactable interactable)
    {
        // Taking the item out of its slot makes that slot empty again for GetFreePosition.
        interactable.transform.SetParent(SceneLocationController.instance.actualLocation.transform);

        RemoveStorable(interactable.storable);

        interactable.storable.orderInReceiver = -1;

        // Example: with two items held, the first release keeps the size set; the second brings
        // the count to 0, so any size can be stored next.
        if (numInteractablesStored <= 0)
        {
            storedInteractableSize = StorableSize.Null;
        }

        //Notifies all the StorageEvents about the release
        for (int i = 0; i < storageEvents.Length; i++)
        {
            storageEvents[i].OnReleasedInteractable(interactable);
        }
    }

    /// <summary>
    /// Places the item in the lowest empty slot of its size group and parents it there, which marks
    /// the slot as taken; the drop path checks space first through CheckReactionConditions, while
    /// this method does not check.
    /// </summary>
    public void StoreInteractable(StorableProperty storable, bool isStart = false)
    {
        if (onStoredInteractableClip != null)
        {
            GameManager.instance.soundKit.PlayClip(onStoredInteractableClip, SoundKitChannel.SFX_CHANNEL);
        }

        Vector3 storePosition = Vector3.zero;
        Vector3 storeRotation = Vector3.zero;

        // Slot index within the group; kept on the item as orderInReceiver and reset to -1 on
        // release.
        int freePosition = GetFreePosition(storable.size);

        storable.orderInReceiver = freePosition;

        switch (storable.size)
        {
            case StorableSize.Book:
                storePosition = destinationBooks.GetChild(freePosition).position;
                storeRotation = destinationBooks.GetChild(freePosition).rotation.eulerAngles;

                storable.transform.SetParent(destinationBooks.GetChild(freePosition));
                break;

            case StorableSize.Small:
                storePosition = destinationSmall.GetChild(freePosition).position;
                storeRotation = destinationSmall.GetChild(freePosition).rotation.eulerAngles;

                storable.transform.SetParent(destinationSmall.GetChild(freePosition));
                break;

            case StorableSize.Medium:
                storePosition = destinationMedium.GetChild(freePosition).position;
                storeRotation = destinationMedium.GetChild(freePosition).rotation.eulerAngles;

                storable.transform.SetParent(destinationMedium.GetChild(freePosition));
                break;

            case StorableSize.Large:
                storePosition = destinationLarge.GetChild(freePosition).position;
                storeRotation = destinationLarge.GetChild(freePosition).rotation.eulerAngles;

                storable.transform.SetParent(destinationLarge.GetChild(freePosition));
                break;

            case StorableSize.ExtraLarge:
                storePosition = destinationExtraLarge.GetChild(freePosition).position;
                storeRotation = destinationExtraLarge.GetChild(freePosition).rotation.eulerAngles;

                storable.transform.SetParent(destinationExtraLarge.GetChild(freePosition));
                break;

            case StorableSize.Costume:
                storePosition = destinationCostumes.GetChild(freePosition).position;
                storeRotation = destinationCostumes.GetChild(freePosition).rotation.eulerAngles;

                storable.transform.SetParent(destinationCostumes.GetChild(freePosition));
                break;
        }

        // The slot's world position is passed on; the last argument is true only for start-time
        // stores while resetPositionsOnStart is off.
        storedInteractableSize = storable.size;
        storable.StoreInPosition(this, storePosition, isStart && !resetPositionsOnStart);

        if (touchDetector != null)
        {
            storable.interactable.touchDetector.SetActive(false);
        }

        // Count and collider list are updated before the events below run, so any IStorageEvent
        // sees the new count.
        AddStorable(storable);

        //Notifies all the StorageEvents about the store
        for (int i = 0; i < storageEvents.Length; i++)
        {
            storageEvents[i].OnStoredInteractable(storable.interactable, isStart);
        }
    }

    /// <summary>
    /// True when the item's size group has an empty slot and the storage is empty or already holds
    /// that size. Example: holding one Small item, a Medium item is refused even with free Medium
    /// slots.
    /// </summary>
    public bool CheckFreeSpace(Interactable interactable)
    {
        bool hasFreePosition = GetFreePosition(interactable.storable.size) > -1;
        bool isSizeCompatible = storedInteractableSize == StorableSize.Null || storedInteractableSize == interactable.storable.size;

        return (hasFreePosition && isSizeCompatible);
    }

    /// <summary>
    /// The collider is looked up on the item's touch-detector object, and RemoveStorable must find
    /// that same collider to take it out of the list.
    /// </summary>
    void AddStorable(StorableProperty storable)
    {
        storedTouchColliders.Add(storable.interactable.touchDetector.GetComponent<Collider>());
        numInteractablesStored++;
    }

    void RemoveStorable(StorableProperty storable)
    {
        storedTouchColliders.Remove(storable.interactable.touchDetector.GetComponent<Collider>());
        numInteractablesStored--;
    }

    /// <summary>
    /// Returns the lowest-index slot with no children in the group for this size, or -1 if the
    /// group is unset, has no slots, is full, or the size has no group. Example: slots 0 and 2
    /// taken, slot 1 empty, returns 1.
    /// </summary>
    int GetFreePosition(StorableSize size)
    {
        switch (size)
        {
            case StorableSize.Book:
                if (destinationBooks != null)
                {
                    for (int i = 0; i < destinationBooks.childCount; i++)
                    {
                        if (destinationBooks.GetChild(i).childCount == 0)
                        {
                            return i;
                        }
                    }
                }
                break;

            case StorableSize.Small:
                if (destinationSmall != null)
                {
                    for (int i = 0; i < destinationSmall.childCount; i++)
                    {
                        if (destinationSmall.GetChild(i).childCount == 0)
                        {
                            return i;
                        }
                    }
                }
                break;

            case StorableSize.Medium:
                if (destinationMedium != null)
                {
                    for (int i = 0; i < destinationMedium.childCount; i++)
                    {
                        if (destinationMedium.GetChild(i).childCount == 0)
                        {
                            return i;
                        }
                    }
                }
                break;

            case StorableSize.Large:
                if (destinationLarge != null)
                {
                    for (int i = 0; i < destinationLarge.childCount; i++)
                    {
                        if (destinationLarge.GetChild(i).childCount == 0)
                        {
                            return i;
                        }
                    }
                }
                break;

            case StorableSize.ExtraLarge:
                if (destinationExtraLarge != null)
                {
                    for (int i = 0; i < destinationExtraLarge.childCount; i++)
                    {
                        if (destinationExtraLarge.GetChild(i).childCount == 0)
                        {
                            return i;
                        }
                    }
                }
                break;

            case StorableSize.Costume:
                if (destinationCostumes != null)
                {
                    for (int i = 0; i < destinationCostumes.childCount; i++)
                    {
                        if (destinationCostumes.GetChild(i).childCount == 0)
                        {
                            return i;
                        }
                    }
                }
                break;
        }

        return -1;
    }

    /// <summary>
    /// Scans groups in a fixed order, Books, Small, Medium, Large, ExtraLarge then Costumes, and
    /// within each from the last slot down; the first item found that is not busy is returned, so a
    /// higher slot wins over a lower one.
    /// </summary>
    Interactable GetStoredInteractable()
    {
        if (destinationBooks != null)
        {
            // Counting down from childCount with GetChild(i - 1) visits every slot from last to
            // first without going below index 0.
            for (int i = destinationBooks.childCount; i > 0; i--)
            {
                Interactable childInteractable = destinationBooks.GetChild(i - 1).GetComponentInChildren<Interactable>();

                if (childInteractable != null && !childInteractable.isBusy)
                {
                    return childInteractable;
                }
            }
        }
        if (destinationSmall != null)
        {
            for (int i = destinationSmall.childCount; i > 0; i--)
            {
                Interactable childInteractable = destinationSmall.GetChild(i - 1).GetComponentInChildren<Interactable>();

                if (childInteractable != null && !childInteractable.isBusy)
                {
                    return childInteractable;
                }
            }
        }
        if (destinationMedium != null)
        {
            for (int i = destinationMedium.childCount; i > 0; i--)
            {
                Interactable childInteractable = destinationMedium.GetChild(i - 1).GetComponentInChildren<Interactable>();

                if (childInteractable != null && !childInteractable.isBusy)
                {
                    return childInteractable;
                }
            }
        }
        if (destinationLarge != null)
        {
            for (int i = destinationLarge.childCount; i > 0; i--)
            {
                Interactable childInteractable = destinationLarge.GetChild(i - 1).GetComponentInChildren<Interactable>();

                if (childInteractable != null && !childInteractable.isBusy)
                {
                    return childInteractable;
                }
            }
        }
        if (destinationExtraLarge != null)
        {
            for (int i = destinationExtraLarge.childCount; i > 0; i--)
            {
                Interactable childInteractable = destinationExtraLarge.GetChild(i - 1).GetComponentInChildren<Interactable>();

                if (childInteractable != null && !childInteractable.isBusy)
                {
                    return childInteractable;
                }
            }
        }
        if (destinationCostumes != null)
        {
            for (int i = destinationCostumes.childCount; i > 0; i--)
            {
                Interactable childInteractable = destinationCostumes.GetChild(i - 1).GetComponentInChildren<Interactable>();

                if (childInteractable != null && !childInteractable.isBusy)
                {
                    return childInteractable;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// storageEvents must be filled before the start-time stores, as StoreInteractable and
    /// OnReleasedStorable loop over it.
    /// </summary>
    void Start()
    {
        storageEvents = GetComponents<IStorageEvent>();

        for (int i = 0; i < interactablesStoredOnStart.Length; i++)
        {
            StoreInteractable(interactablesStoredOnStart[i].interactable.storable, true);
        }
    }
}
