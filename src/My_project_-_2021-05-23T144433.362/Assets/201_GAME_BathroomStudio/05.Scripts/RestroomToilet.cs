/*
 * Controls a toilet stall's two doors and the colliders that depend on them. Clicks toggle the
 * doors with a two-second lockout. A captured character closes the doors, and two seconds later
 * the toilet flushes, the doors reopen and the puddle shows. UpdateColliders derives every
 * collider's state from isToiletDoorOpen and isCharacterInToilet, so each path that changes those
 * values calls UpdateColliders afterwards.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class RestroomToilet : MonoBehaviour, IPointerClickHandler
{
    [Header("Door References")]
    public Transform leftDoorView;
    public Transform rightDoorView;

    [Space(12), Header("Door Rotations")]
    public float edgeDoorRotation;
    public float centralDoorRotation;

    [Space(12), Header("Colliders Deactivated when Doors Closed")]
    public Collider[] collidersToDeactivate;

    [Space(12), Header("Tap Detectors Doors")]
    public Collider[] doorsOpenedColliders;
    public Collider[] doorsClosedColliders;

    [Space(12), Header("Disposable Receiver")]
    public Collider disposableReceiver;

    [Space(12), Header("Water Puddle")]
    public RestroomPuddle puddle;

    [Space(12), Header("Toilet AudioClips")]
    public AudioClip openToiletDoorClip;
    public AudioClip closeToiletDoorClip;
    public AudioClip toiletFlushClip;

    bool isCharacterInToilet = false;
    bool isTapReady = true;

    /// <summary>
    /// Defaults to false, so the doors start closed unless SetToiletDoorsOpen runs first.
    /// </summary>
    public bool isToiletDoorOpen { get; private set; }

    public void SetToiletDoorsOpen(bool isOpen)
    {
        isToiletDoorOpen = isOpen;
        UpdateToiletDoorView();
        UpdateColliders();
    }

    public void OnCharacterIsInToilet()
    {
        isCharacterInToilet = true;

        isToiletDoorOpen = false;
        UpdateToiletDoorView();
        UpdateColliders();

        // These loops run after UpdateColliders and override it, so both door tap sets stay off
        // while the character is inside.
        foreach (Collider doorsOpenedCollider in doorsOpenedColliders)
        {
            doorsOpenedCollider.enabled = false;
        }

        foreach (Collider doorsClosedCollider in doorsClosedColliders)
        {
            doorsClosedCollider.enabled = false;
        }

        // UpdateColliders in the flush callback re-enables the open-door tap colliders after 2s.
        DOVirtual.DelayedCall(2, () =>
        {
            OnCharacterEndedUsingToilet();
        });
    }

    public void OnCharacterLeftToilet()
    {
        isCharacterInToilet = false;

        UpdateColliders();
    }

    void OnCharacterEndedUsingToilet()
    {
        GameManager.instance.soundKit.PlayClip(toiletFlushClip);

        // isCharacterInToilet is still true here, so disposableReceiver stays off until
        // OnCharacterLeftToilet runs.
        isToiletDoorOpen = true;

        puddle.ShowPuddle();

        UpdateToiletDoorView();
        UpdateColliders();
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if(isTapReady)
        {
            // Set back to true by the 2s DOVirtual call, so clicks during that time are ignored.
            isTapReady = false;
            isToiletDoorOpen = !isToiletDoorOpen;

            UpdateToiletDoorView();
            UpdateColliders();

            DOVirtual.DelayedCall(2, () =>
            {
                SetTapReady();
            });
        }
    }

    void SetTapReady()
    {
        isTapReady = true;
    }

    /// <summary>
    /// In Start, isStart skips the open and close sounds. The doors still tween to their initial
    /// angles.
    /// </summary>
    void UpdateToiletDoorView(bool isStart = false)
    {
        if (isToiletDoorOpen)
        {
            leftDoorView.DOLocalRotate(new Vector3(0, edgeDoorRotation, 0), 0.5f).SetEase(Ease.OutExpo);
            rightDoorView.DOLocalRotate(new Vector3(0, centralDoorRotation, 0), 0.5f).SetEase(Ease.OutExpo);
            if(!isStart)
                GameManager.instance.soundKit.PlayClip(openToiletDoorClip);
        }
        else
        {
            leftDoorView.DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.OutExpo);
            rightDoorView.DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.OutExpo);
            if (!isStart)
                GameManager.instance.soundKit.PlayClip(closeToiletDoorClip);
        }
    }

    void UpdateColliders()
    {
        foreach (Collider colliderToDeactivate in collidersToDeactivate)
        {
            // This toggles the whole GameObject, not just the collider, so any other components on
            // those objects are affected too.
            colliderToDeactivate.gameObject.SetActive(isToiletDoorOpen);
        }

        foreach (Collider doorsOpenedCollider in doorsOpenedColliders)
        {
            doorsOpenedCollider.enabled = isToiletDoorOpen;
        }

        foreach (Collider doorsClosedCollider in doorsClosedColliders)
        {
            doorsClosedCollider.enabled = !isToiletDoorOpen;
        }

        // Receives disposables only while the doors are open and the stall is empty.
        disposableReceiver.enabled = isToiletDoorOpen && !isCharacterInToilet;
    }

    void Start()
    {
        UpdateToiletDoorView(true);
        UpdateColliders();
    }
}
