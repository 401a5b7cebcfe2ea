/*
 * A plush that stays hidden inside the gachapon until it is released into the cafeteria's
 * interactables group. While released, its first touch reports it grabbed to the gachapon
 * controller. Awake records the plush's local pose and its view's pose, so SetInGachapon can
 * restore both when the plush is put back and hidden again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GachaponPlush : TouchEvent
{
    public GachaponController gachaponController;
    public LocationController cafeteriaController;

    [Header("Plush View In Gachapon")]
    public Transform plushView;

    Interactable interactable;

    Vector3 startingPosition;
    Vector3 startingRotation;
    Vector3 plushViewPosition;
    Vector3 plushViewRotation;

    public bool isInGachapon { get; private set; }
    bool isWaitingToBeGrabbed;

    /// <summary>
    /// Only the first touch after a release notifies the controller, because the flag is cleared
    /// right after; later touches do nothing, and the method always returns false.
    /// </summary>
    public override bool OnTouchStarted(PointerEventData eventData = null)
    {
        if(isWaitingToBeGrabbed)
        {
            gachaponController.OnPlushGrabbed(this);
            isWaitingToBeGrabbed = false;
        }
        return false;
    }

    public void ReleaseFromGachapon()
    {
        isWaitingToBeGrabbed = true;
        isInGachapon = false;
        gameObject.SetActive(true);

        transform.SetParent(cafeteriaController.interactablesGroup);
        // While it waits to be grabbed, the released plush does not fall and does not collide with
        // other interactables.
        interactable.interactableRigidbody.useGravity = false;
        interactable.betweenInteractablesCollider.enabled = false;
    }

    public void SetInGachapon()
    {
        transform.SetParent(gachaponController.plushInteractableGroup);

        transform.localPosition = startingPosition;
        transform.localRotation = Quaternion.Euler(startingRotation);

        plushView.transform.localPosition = plushViewPosition;
        plushView.transform.localRotation = Quaternion.Euler(plushViewRotation);
        plushView.transform.localScale = Vector3.one;

        // Clears any velocity the plush still carries before it is hidden.
        interactable.interactableRigidbody.velocity = Vector3.zero;

        isInGachapon = true;

        // The plush is deactivated only after its pose is reset; ReleaseFromGachapon activates it
        // again.
        gameObject.SetActive(false);
    }

    void Awake()
    {
        // SetInGachapon depends on these poses, so they must be captured before it is first
        // called; rotations are stored as Euler angles.
        plushViewPosition = plushView.localPosition;
        plushViewRotation = plushView.localRotation.eulerAngles;

        startingPosition = transform.localPosition;
        startingRotation = transform.localRotation.eulerAngles;

        interactable = GetComponent<Interactable>();
    }
}
