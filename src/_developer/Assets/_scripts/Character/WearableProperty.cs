/*
 * Lets an interactable be worn on allowed body parts of a character, and the character's
 * OnDropInteractable decides whether the drop is accepted. OnWearing parents the item to a body
 * pivot, freezes its physics and notifies the IWearableEvents components. ReleaseFromWearing
 * undoes this, tells the wearer which body part was freed and returns the item to the current
 * location's interactables group, optionally with a push. characterWearingThis and bodyPartWeared
 * carry state from the first call to the second, so a release needs a prior OnWearing.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;
using UnityEngine.EventSystems;

public class WearableProperty : CharacterInteraction
{
    [Space(12)]
    [Header("Transform values on wearing")]
    public Vector3 positionOnWearing = Vector3.zero;
    public Vector3 rotationOnWearing = Vector3.zero;
    public Vector3 scaleOnWearing = Vector3.one;

    [Space(12)]
    [Header("Is it a hat and does it hides the hair?")]
    public bool hideHairOnWearing;

    public CharacterBodyPart[] allowedBodyPart;

    public CharacterAge allowedCharacterAge;

    private IWearableEvents[] wearableEvents;

    public override bool shouldCharacterLook => true;

    public CharacterProperty characterWearingThis
    {
        get; private set;
    }

    private CharacterBodyPart bodyPartWeared;

    public override bool CheckReactionConditions(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        // A drop is accepted only if the receiving part is listed, so an empty allowedBodyPart
        // array rejects every part.
        for (int i = 0; i < allowedBodyPart.Length; i++)
        {
            if (allowedBodyPart[i] == receiverBodyPart)
                return true;
        }

        return false;
    }

    public override bool OnDropOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        return character.OnDropInteractable(interactable, receiverBodyPart);
    }

    public void OnWearing(CharacterProperty character, Transform bodyPivot, CharacterBodyPart bodyPart)
    {
        interactable.SetBusy(true);

        interactable.touchDetector.SetActive(false);

        characterWearingThis = character;
        bodyPartWeared = bodyPart;

        foreach (IWearableEvents wearableEvent in wearableEvents)
        {
            wearableEvent.OnWearing(character);
        }

        // Parenting with worldPositionStays false makes the values set below relative to the body
        // pivot.
        transform.SetParent(bodyPivot, false);
        interactable.view.transform.localScale = scaleOnWearing;
        transform.localPosition = positionOnWearing;

        //Reset the attach point rotation
        interactable.transform.localRotation = Quaternion.identity;

        //Setup the sprite rotation
        interactable.view.transform.localRotation = Quaternion.Euler(rotationOnWearing);

        // Kinematic with zero velocity keeps physics from moving the item off the pivot, and the
        // trigger surface collider stops it from colliding while worn.
        interactable.interactableRigidbody.isKinematic = true;

        interactable.interactableRigidbody.velocity = Vector3.zero;

        interactable.betweenInteractablesCollider.gameObject.SetActive(false);

        interactable.surfaceCollider.isTrigger = true;
    }

    public void ReleaseFromWearing(bool releaseWithForce = false)
    {
        interactable.SetBusy(false);

        foreach (IWearableEvents wearableEvent in wearableEvents)
        {
            wearableEvent.OnReleaseFromWearing(characterWearingThis);
        }

        // characterWearingThis is read before it is cleared, which is why OnWearing must have run
        // first.
        characterWearingThis.OnReleasedWearable(bodyPartWeared);
        characterWearingThis = null;

        bodyPartWeared = CharacterBodyPart.None;

        // worldPositionStays true keeps the item where it was on screen when it leaves the pivot.
        transform.SetParent(Singleton<SceneLocationController>.instance.actualLocation.interactablesGroup, true);

        //Reset the scale and rotation from the main holder gameObject
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;

        //Reset the scale and rotation from the sprite view, otherwise the interactable will explode when thrown
        interactable.view.transform.localScale = Vector3.one;

        interactable.interactableRigidbody.isKinematic = false;

        interactable.surfaceCollider.isTrigger = false;

        interactable.betweenInteractablesCollider.gameObject.SetActive(true);

        if (releaseWithForce)
        {
            interactable.view.transform.localRotation = Quaternion.Euler(interactable.rotationOnDrop);
            interactable.view.transform.localScale = interactable.scaleOnDrop;

            // The push follows the interactable's normalized local position with the vertical part
            // multiplied by 2.5, so (0.6, 0.8, 0) becomes (0.6, 2.0, 0) and gives a force of (60,
            // 200, 0).
            Vector3 direction = interactable.transform.localPosition.normalized;
            direction.y *= 2.5f;
            direction.z *= 1f;

            interactable.interactableRigidbody.AddForce((direction) * 100f);
        }

        interactable.touchDetector.SetActive(true);
    }

    public override void Awake()
    {
        base.Awake();

        // Events are cached after base.Awake, and components added later are not notified.
        wearableEvents = GetComponents<IWearableEvents>();
    }
}
