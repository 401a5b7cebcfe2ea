/*
 * Lets one character at a time be held by this receiver. CheckReactionConditions picks a spot
 * whose age matches the dragged character, and remembers that spot and the interactable. Drag-over
 * and drag-exit events go to an optional ICharacterCaptorEvents component on the same object. A
 * drop calls CaptureCharacter, which freezes the character, parents it and poses it from the spot.
 * ReleaseCapturedCharacter undoes this, and a child detector's collider is enabled only while a
 * character is held.
 */
using UnityEngine;
using ZenraNia;

public class CharacterCaptor : ReceiverReaction {

    [Space(12)]
    [Header("Character Spots")]
    public CharacterCaptorSpot[] characterSpots;
    [Space(12)]
    [Header("Transform Parent when captured")]
    public Transform transformParentWhenCaptured;
    [Space(12)]
    [Header("Is the captured character allowed to grab items?")]
    public bool allowGrabInteractables;
    [Space(12)]
    [Header("Delta on releasing character")]
    public Vector3 deltaOnReleasing = Vector3.zero;

    /// <summary>
    /// Null when nothing is held; while it is set, CheckReactionConditions refuses every
    /// interactable.
    /// </summary>
    Interactable characterCaptured;
    ICharacterCaptorEvents captureCharacterEvents;
    /// <summary>
    /// CaptureCharacter reads this, so a direct call needs an earlier successful
    /// CheckReactionConditions to have set it.
    /// </summary>
    CharacterCaptorSpot capturedCharacterSpot;
    CharacterCaptorTouchDetector characterCaptorTouchDetector;
    /// <summary>
    /// Once true it is never reset, so the capture sound plays for all later captures.
    /// </summary>
    bool isGameStarted;

    /// <summary>
    /// Check if the interactable will react with this receiver / captor.
    /// </summary>
    public override bool CheckReactionConditions(Interactable interactable)
    {
        if (interactable.character && characterCaptured == null)
        {
            // The first matching spot wins: with spot ages [Child, Adult], an adult character gets
            // index 1. An empty array returns false.
            for (int i=0; i < characterSpots.Length; i++)
            {
                if (interactable.character.characterAge == characterSpots[i].characterAge)
                {
                    capturedCharacterSpot = characterSpots[i];
                    this.interactableToReact = interactable;
                    return true;
                }
            }
        }
        return false;
    }

    public override bool OnDragOver(Interactable interactable, bool isCapturedByOtherReceiver = false)
    {
        // Only the interactable accepted by CheckReactionConditions raises the event, and the
        // method always returns false.
        if (this.interactableToReact == interactable && captureCharacterEvents != null)
        {
            captureCharacterEvents.OnDragCharacterOver(interactable);
        }
        return false;
    }

    public override void OnDragExit(Interactable interactable)
    {
        if (this.interactableToReact == interactable)
        {
            if (captureCharacterEvents != null)
            {
                captureCharacterEvents.OnDragCharacterExit(interactable);
            }
            // Clearing this means a later drop of the same interactable no longer captures it
            // until the conditions are checked again.
            this.interactableToReact = null;
        }
    }

    public override bool OnDropOver(Interactable interactable)
    {
        if (this.interactableToReact == interactable)
        {
            CaptureCharacter(interactable);
            this.interactableToReact = null;
            return true;
        }
        return false;
    }

    public void CaptureCharacter(Interactable interactable)
    {
        // Turning off these colliders and detectors stops the held character from touching or
        // reacting to other objects while captured.
        interactable.betweenInteractablesCollider.enabled = false;
        interactable.touchDetector.SetActive(false);
        interactable.character.SetTouchDetectorsState(false);
        characterCaptured = interactable;
        interactable.character.stateController.SetState(capturedCharacterSpot.characterState);
        // Gravity off, zero velocity and kinematic keep the body fixed at the spot's local pose
        // after reparenting.
        interactable.interactableRigidbody.useGravity = false;
        interactable.interactableRigidbody.velocity = Vector3.zero;
        interactable.interactableRigidbody.isKinematic = true;
        interactable.transform.SetParent(transformParentWhenCaptured);
        interactable.transform.localPosition = capturedCharacterSpot.characterPosition;
        interactable.transform.localRotation = Quaternion.Euler(capturedCharacterSpot.characterRotation);
        if (captureCharacterEvents != null)
        {
            captureCharacterEvents.OnCharacterCaptured(interactable);
        }
        characterCaptured.character.SetCaptor(this);
        characterCaptorTouchDetector.touchCollider.enabled = true;

        // Captures made before the game reaches Playing, such as during scene setup, stay silent.
        if (isGameStarted)
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.characterCaptured);
    }

    public void ReleaseCapturedCharacter(UnityEngine.EventSystems.PointerEventData eventData = null)
    {
        if (characterCaptured != null)
        {
            characterCaptured.betweenInteractablesCollider.enabled = true;
            characterCaptured.character.stateController.SetState(CharacterState.Idle);
            characterCaptured.interactableRigidbody.isKinematic = false;
            // It goes to the current scene location, not to whatever parent it had before capture.
            characterCaptured.transform.SetParent(SceneLocationController.instance.actualLocation.transform);
            characterCaptured.transform.localRotation = Quaternion.identity;
            characterCaptured.view.transform.localPosition = Vector3.zero;
            characterCaptured.view.transform.localRotation = Quaternion.identity;
            // The offset is in world space and is applied after reparenting and resetting
            // rotation.
            characterCaptured.transform.position += deltaOnReleasing;
            characterCaptured.touchDetector.SetActive(true);
            characterCaptured.character.SetTouchDetectorsState(true);
            // When a pointer triggered the release, the pointer event is passed to the released
            // character's object.
            if (eventData != null)
                Interactable.TransferTouch(eventData, characterCaptured.gameObject);
            if (captureCharacterEvents != null)
            {
                captureCharacterEvents.OnCharacterReleased(characterCaptured);
            }
            characterCaptured.character.SetCaptor(null);
            // This is cleared last, because the release event and SetCaptor still use the
            // reference.
            characterCaptured = null;
            characterCaptorTouchDetector.touchCollider.enabled = false;
        }
    }

    void OnGameStateChanged()
    {
        // Other states are ignored, so the flag can only go from false to true.
        if (GameManager.instance.gameState != GameState.Playing)
            return;

        isGameStarted = true;
    }

    void Awake()
    {
        captureCharacterEvents = GetComponent<ICharacterCaptorEvents>();
        characterCaptorTouchDetector = GetComponentInChildren<CharacterCaptorTouchDetector>();
    }

    void OnEnable () {
        // The current state is checked here as well, in case Playing was reached before this
        // object subscribed.
        OnGameStateChanged();
    }

    void Start()
    {
        // If a capture already happened before Start, the collider it enabled is left on.
        if (characterCaptured == null)
            characterCaptorTouchDetector.touchCollider.enabled = false;

        GameManager.instance.gameStateChanged += OnGameStateChanged;
    }

    void OnDestroy()
    {
        GameManager.instance.gameStateChanged -= OnGameStateChanged;
    }
}
