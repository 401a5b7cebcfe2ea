/*
 * Character component built on InteractableProperty. It holds the limb, head and face containers
 * that outfits and wearables attach to, and it tracks one worn item each for the left hand, right
 * hand, head and face. It also moves the character between its location, an optional captor and
 * the selection bar (the dock). SetCharacterInSelectionBar saves the local transform before
 * reparenting under the selection button, and RestoreCharacterFromDock puts the saved values back
 * under characterLocation. Start waits until the end of the frame before registering with the
 * location and the captor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterProperty : InteractableProperty
{
    public CharacterAge characterAge;
    public CharacterGender characterGender;

    [Header("Containers")]
    public Transform containerHip;
    public Transform containerBody;

    public Transform containerArmUpL;
    public Transform containerArmDwL;
    public Transform containerHandL;

    public Transform containerArmUpR;
    public Transform containerArmDwR;
    public Transform containerHandR;

    public Transform containerEyesNormal;
    public Transform containerEyesSmile;
    public Transform containerEyesSuprise;
    public Transform containerHair;
    public Transform containerHead;
    public Transform containerMouth;
    public Transform containerBeard;

    public Transform containerLegUpL;
    public Transform containerLegDwL;
    public Transform containerFootL;

    public Transform containerLegUpR;
    public Transform containerLegDwR;
    public Transform containerFootR;

    [Space(12), Header("Character Captor")]
    public CharacterCaptor characterCaptor;

    [Space(12), Header("Character location")]
    public LocationController characterLocation;

    [HideInInspector] public CharacterSelectionButton selectionButton;

    /// <summary>
    /// Set only by SetCharacterInSelectionBar and cleared by RestoreCharacterFromDock or
    /// PullCharacterFromSelectionBar. It decides whether a restore reapplies the saved transform.
    /// </summary>
    bool _isCharacterInDock;
    public bool isCharacterInDock {
        get { return _isCharacterInDock; }
        private set { _isCharacterInDock = value; }
    }

    WearableProperty _leftHandInteractable;
    public WearableProperty leftHandInteractable {
        get { return _leftHandInteractable; }
        private set { _leftHandInteractable = value; }
    }

    WearableProperty _rightHandInteractable;
    public WearableProperty rightHandInteractable {
        get { return _rightHandInteractable; }
        private set { _rightHandInteractable = value; }
    }

    WearableProperty _headInteractable;
    public WearableProperty headInteractable {
        get { return _headInteractable; }
        private set { _headInteractable = value; }
    }

    WearableProperty _faceInteractable;
    public WearableProperty faceInteractable {
        get { return _faceInteractable; }
        private set { _faceInteractable = value; }
    }

    /// <summary>
    /// Local transform saved before docking and relative to the character's previous parent. The
    /// defaults apply if the character is restored without ever being saved.
    /// </summary>
    Vector3 characterPosition = Vector3.zero;
    Vector3 characterRotation = Vector3.zero;
    Vector3 characterScale = Vector3.one;

    [Space(12), Header("Extremities Touch Detectors")]
    public Collider[] touchDetectors = new Collider[5];

    public Transform view { get; private set; }
    public CharacterStateController stateController { get; private set; }
    public CharacterOutfit outfit { get; private set; }
    public CharacterAppearance appearance { get; private set; }

    public void SetCaptor(CharacterCaptor newCharacterCaptor)
    {
        characterCaptor = newCharacterCaptor;
    }

    /// <summary>
    /// Touch detectors come back in either case. Only a docked character is reparented to its
    /// location with the saved transform, has gravity and collisions restored, and is either
    /// recaptured or returned to its current state.
    /// </summary>
    public void RestoreCharacterFromDock()
    {
        SetTouchDetectorsState(true);

        if (isCharacterInDock)
        {                      
            interactable.transform.SetParent(characterLocation.transform);
            interactable.transform.localPosition = characterPosition;
            interactable.transform.localRotation = Quaternion.Euler(characterRotation);
            interactable.transform.localScale    = characterScale;

            interactable.surfaceCollider.enabled = true;
            interactable.betweenInteractablesCollider.enabled = true;
            interactable.interactableRigidbody.useGravity = true;

            if(characterCaptor != null)
                characterCaptor.CaptureCharacter(interactable);
            else
                interactable.character.stateController.SetState(interactable.character.stateController.characterState);

            isCharacterInDock = false;
        }
        else
        {
            interactable.character.stateController.SetState(interactable.character.stateController.characterState);
        }
    }

    public void SaveCharacterTransformValues()
    {
        characterPosition = interactable.transform.localPosition; 
        characterRotation = interactable.transform.localRotation.eulerAngles; 
        characterScale = interactable.transform.localScale;
    }

    /// <summary>
    /// The captor is always released. Leave and join callbacks fire only when the location actually
    /// changes, so newLocation must be non-null in that case.
    /// </summary>
    public void MoveToNewLocation(LocationController newLocation)
    {
        if(characterCaptor != null)
            characterCaptor.ReleaseCapturedCharacter(null);

        if (characterLocation != newLocation)
        {
            if(characterLocation != null)
                characterLocation.OnCharacterLeft(this);
            newLocation.OnCharacterJoined(this);
        }        

        characterLocation = newLocation;
    }

    /// <summary>
    /// Returns false for an interactable that is not wearable. While captured, an occupied hand
    /// refuses a new item instead of swapping. Otherwise the slot's old item is released with true
    /// before the new one is recorded. Face items share the head container. For any other body part
    /// no slot is recorded and OnWearing receives a null parent, yet the method still returns true.
    /// </summary>
    public bool OnDropInteractable(Interactable interactable, CharacterBodyPart bodyPart)
    {
        if (!interactable.wearable)
            return false;

        if(characterCaptor != null)
            if (bodyPart == CharacterBodyPart.LeftArm && leftHandInteractable != null ||
                bodyPart == CharacterBodyPart.RightArm && rightHandInteractable != null)
                return false;
        
        Transform parent = null;
        switch (bodyPart)
        {
            case CharacterBodyPart.LeftArm:
                if(leftHandInteractable != null)
                    leftHandInteractable.ReleaseFromWearing(true);

                parent = containerHandL;
                leftHandInteractable = interactable.wearable;
                break;
            case CharacterBodyPart.RightArm:
                if (rightHandInteractable != null)
                    rightHandInteractable.ReleaseFromWearing(true);

                parent = containerHandR;
                rightHandInteractable = interactable.wearable;
                break;
            case CharacterBodyPart.Head:
                if (headInteractable != null)
                    headInteractable.ReleaseFromWearing(true);

                parent = containerHead;
                headInteractable = interactable.wearable;
                break;
            case CharacterBodyPart.Face:
                if (faceInteractable != null)
                    faceInteractable.ReleaseFromWearing(true);

                parent = containerHead;
                faceInteractable = interactable.wearable;
                break;
        }

        interactable.wearable.OnWearing(this, parent, bodyPart);

        return true;
    }

    /// <summary>
    /// Clears only the slot named by bodyPart. Other body parts are ignored.
    /// </summary>
    public void OnReleasedWearable(CharacterBodyPart bodyPart)
    {
        switch (bodyPart)
        {
            case CharacterBodyPart.LeftArm:
                leftHandInteractable = null;
                break;
            case CharacterBodyPart.RightArm:
                rightHandInteractable = null;
                break;
            case CharacterBodyPart.Head:
                headInteractable = null;
                break;
            case CharacterBodyPart.Face:
                faceInteractable = null;
                break;
        }
    }

    /// <summary>
    /// Dragging any extremity of a captured character only frees it from the captor. Otherwise, if
    /// the dragged extremity holds a wearable, it is released with false and the touch moves to
    /// that item so the drag continues on it. An empty extremity hands the touch to the character
    /// itself.
    /// </summary>
    public void OnExtremityDrag(CharacterBodyPart bodyPart, PointerEventData eventData)
    {
        if(characterCaptor != null)
        {
            characterCaptor.ReleaseCapturedCharacter(eventData);
            return;
        }

        WearableProperty wearableExtremity = null;
        if (bodyPart == CharacterBodyPart.LeftArm && leftHandInteractable != null)
        {
            wearableExtremity = leftHandInteractable;
        }
        else if (bodyPart == CharacterBodyPart.RightArm && rightHandInteractable != null)
        {
            wearableExtremity = rightHandInteractable;
        }
        else if (bodyPart == CharacterBodyPart.Head && headInteractable != null)
        {
            wearableExtremity = headInteractable;
        }
        else if (bodyPart == CharacterBodyPart.Face && faceInteractable != null)
        {
            wearableExtremity = faceInteractable;
        }

        if (wearableExtremity != null)
        {
            wearableExtremity.ReleaseFromWearing(false);
            Interactable.TransferTouch(eventData, wearableExtremity.interactable.gameObject);
        }
        else
        {
            Interactable.TransferTouch(eventData, interactable.gameObject);
        }
    }

    /// <summary>
    /// The early return keeps a second call from overwriting the saved transform with the values
    /// relative to the selection button. The character is then placed slightly below the button's
    /// view at unit scale.
    /// </summary>
    public void SetCharacterInSelectionBar()
    {     
        if (isCharacterInDock)
            return;

        stateController.SetState(CharacterState.InSelectionBar);
        isCharacterInDock = true;
        interactable.interactableRigidbody.useGravity = false;
        interactable.interactableRigidbody.isKinematic = true;
        interactable.interactableRigidbody.isKinematic = false;
        interactable.surfaceCollider.enabled = false;
        interactable.betweenInteractablesCollider.enabled = false;

        SetTouchDetectorsState(false);
        SaveCharacterTransformValues();    
        interactable.transform.SetParent(selectionButton.view.transform);
        interactable.transform.localPosition = new Vector3(0,-0.7f,0);
        interactable.transform.localRotation = Quaternion.Euler(Vector3.zero);
        interactable.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Only scale and rotation are reset here and the parent is left as it is. Clearing the dock
    /// flag means a later RestoreCharacterFromDock takes the branch that skips the saved transform.
    /// </summary>
    public void PullCharacterFromSelectionBar()
    {   
        interactable.transform.localScale = characterScale;
        interactable.transform.localRotation = Quaternion.identity; 
        interactable.surfaceCollider.enabled = true;
        SetTouchDetectorsState(true);
        interactable.LookAtCamera();
        interactable.interactableRigidbody.isKinematic = false;
        isCharacterInDock = false;
    }

    public void SetTouchDetectorsState(bool isEnabled)
    {
        interactable.touchDetector.SetActive(isEnabled);
        for (int i = 0; i < touchDetectors.Length; i++)
            touchDetectors[i].enabled = isEnabled;
    }

    /// <summary>
    /// base.Awake runs first. view is looked up as a child named "View", and CharacterOutfit uses
    /// its parent to hold worn outfits.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        stateController = GetComponent<CharacterStateController>();
        outfit = GetComponent<CharacterOutfit>();
        appearance = GetComponent<CharacterAppearance>();
        view = transform.Find("View");
    }

    /// <summary>
    /// Registration with the location and captor is deferred to the end of the first frame, which
    /// lets the other components' Awake and Start run first.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        if (characterLocation != null)
        {
            characterLocation.OnCharacterJoined(this);
        }

        if (characterCaptor != null)
        {
            characterCaptor.CheckReactionConditions(interactable);
            characterCaptor.OnDropOver(interactable);
        }
    }
}
