/*
 * Lets a ReceiverStorage hold an interactable. StoreInPosition freezes the object's physics,
 * tweens it into place and marks it stored. A touch on a stored object calls ReleaseFromStoring,
 * which hands it back to physics near the camera. Both paths notify the IStorableEvent components
 * collected from this GameObject in Awake, so Awake must run before either one. receiverStorage
 * and isStored are set together on store and cleared together at the end of release.
 */
using DG.Tweening;
using UnityEngine;

public class StorableProperty : InteractableProperty
{
    public ReceiverStorage receiverStorage { get; private set; }

    [Space(12)]
    [Header("Storable Type")]
    public StorableType storableType;
    public bool exclusive;

    IStorableEvent[] storableEvents;

    [Header("Transform values when stored")]
    public Vector3 positionOnStored = Vector3.zero;
    public Vector3 rotationOnStored = Vector3.zero;
    public Vector3 scaleOnStored = Vector3.one;

    [Space(12)]
    [Header("Storable Size")]
    public StorableSize size = StorableSize.Medium;

    [HideInInspector]
    public int orderInReceiver = -1;

    public bool isStored { get; private set; }

    /// <summary>
    /// A touch only triggers a release when the object is stored, and the method returns false
    /// either way.
    /// </summary>
    public override bool OnTouchStarted(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (isStored)
        {
            ReleaseFromStoring();
        }

        return false;
    }

    public void StoreInPosition(ReceiverStorage newReceiverStorage, Vector3 storePosition, bool isStoredOnStart = false)
    {
        // The object stays busy until the placement tween completes; when no tween runs, busy is
        // cleared at once in the last branch.
        interactable.SetBusy(true);

        isStored = true;
        receiverStorage = newReceiverStorage;
        // Kinematic with zero velocity stops physics from moving the object while it sits in
        // storage.
        interactable.interactableRigidbody.isKinematic = true;
        interactable.interactableRigidbody.velocity = Vector3.zero;
        interactable.betweenInteractablesTrigger.enabled = false;
        interactable.surfaceCollider.enabled = false; //To prevent glitches on the spline transition

        // A storage that ignores storable properties places the object at its local origin with
        // unit scale and no rotation, overriding positionOnStored, rotationOnStored and
        // scaleOnStored.
        if (newReceiverStorage.ignoreStorableProperties)
        {
            transform.DOLocalMove(Vector3.zero, 0.1f).OnComplete(() =>
            {
                interactable.SetBusy(false);
            });
            interactable.transform.localRotation = Quaternion.identity;

            //Fix to the shoe on the wardrobe
            interactable.view.transform.DOScale(Vector3.one, 0.1f);
            interactable.view.transform.DOLocalRotate(Vector3.zero, 0.1f);
        }
        else if (!isStoredOnStart)
        {
            // Objects stored at startup skip this 0.1 second tween and keep their current
            // transform.
            transform.DOLocalMove(positionOnStored, 0.1f).OnComplete(() =>
            {
                interactable.SetBusy(false);
            });
            interactable.transform.localRotation = Quaternion.identity;

            //Fix to the shoe on the wardrobe
            interactable.view.transform.DOScale(scaleOnStored, 0.1f);
            interactable.view.transform.DOLocalRotate(rotationOnStored, 0.1f);
        }
        else
        {
            interactable.SetBusy(false);
        }

        //Notifies all the StorableEvents about the store
        foreach (IStorableEvent storableEvent in storableEvents)
        {
            // Events are notified right after the tweens start, not when they finish.
            storableEvent.OnStored(receiverStorage);
        }
    }

    public void ReleaseFromStoring()
    {
        // The storage is told first, while receiverStorage still points to it.
        receiverStorage.OnReleasedStorable(interactable);

        // MoveTowards moves the object at most 2 units toward the main camera, so one 5 units away
        // ends 3 away; one closer than 2 lands on the camera position. The storage's release
        // offset is added after that.
        Vector3 newPos = Vector3.MoveTowards(transform.position, Camera.main.transform.position, 2);
        newPos += receiverStorage.positionDeltaOnRelease;
        transform.position = newPos;

        interactable.interactableRigidbody.isKinematic = false;
        interactable.betweenInteractablesTrigger.enabled = true;
        interactable.surfaceCollider.enabled = true;
        interactable.transform.localRotation = Quaternion.identity;

        //Notifies all the StorableEvents about the release
        foreach (IStorableEvent storableEvent in storableEvents)
        {
            // Events still receive the old storage because it is cleared only after this loop.
            storableEvent.OnReleased(receiverStorage);
        }

        receiverStorage = null;
        isStored = false;
    }

    public override void Awake()
    {
        base.Awake();

        // Collected only once, so IStorableEvent components added later are never notified.
        storableEvents = GetComponents<IStorableEvent>();
    }
}
