using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using ZenraNia;

public class LocationController : MonoBehaviour
{
    [Header("Location Information")]
    //The location number, find this number in the drawing
    public int locationId;

    //Allow the camera to scroll horizontally?
    public bool allowScroll;
    public float locationScrollSize = 1f;

    //Reference to the center point for this location, this is used to create navigation bounds for camera scrolling
    public float locationCenter;

    //Allow the camera to rotate in this location?
    //This camera isnt a FPS camera, it is rotates around the location instead, so only locations with rotation enabled properly.
    //also, the camera will rotate in the Y axis only, to change the horizontal fov.
    public bool allowRotation;

    [Space(12)]
    [Header("Camera Transform values on Location")]
    public Vector3 cameraPosition;
    public float cameraHorizontalRotation;
    public float cameraVerticalRotation;

    //This value should be turned off when in a location with rotation, otherwise the camera will tilt extremely.
    public bool rotatePivotOnLocationChange;

    [Space(12)]
    [Header("Location Navigation Component")]
    public LocationNavigation locationNavigation;

    [Space(12)]
    [Header("Other Visible Locations")]
    public LocationController[] visibleLocations;

    [Space(12)]
    [Header("Back Location Button")]
    public LocationChangeButton backLocationButton;

    [Space(12)]
    [Header("Methods To Call On Location Enter")]
    public UnityEvent[] locationEvents;


    [HideInInspector]
    public bool isCurtainOpen = true;

    public ILocationState locationState;
    public Transform interactablesGroup
    {
        get; private set;
    }

    private LocationChangeButton[] locationChangeButtons;

    private AudioSource[] locationAudioSources;
    private int locationAudioSourcesAssigned;

    [HideInInspector]
    public List<CharacterProperty> locationCharacters = new List<CharacterProperty>();

    void Awake()
    {
        interactablesGroup = transform.Find("Interactables");

        locationChangeButtons = GetComponentsInChildren<LocationChangeButton>();

        locationAudioSources = GetComponents<AudioSource>();

        locationNavigation.SetLocationController(this);

        locationState = GetComponent<ILocationState>();

        Singleton<SceneLocationController>.instance.AddLocation(this);
    }

    public void OnLocationEntered()
    {
        gameObject.SetActive(true);

        foreach (CharacterProperty locationCharacter in locationCharacters)
        {
            locationCharacter.RestoreCharacterFromDock();
        }

        if (Singleton<SceneLocationController>.instance.actualLocation == this)
        {
            foreach (UnityEvent locationEvent in locationEvents)
            {
                locationEvent.Invoke();
            }
        }
    }

    public bool CheckIfCharacterIsInLocation(CharacterProperty character)
    {
        //Check his own location first
        if (locationCharacters.Contains(character))
            return true;

        //Then his visible locations
        for (int i = 0; i < visibleLocations.Length; i++)
        {
            if (visibleLocations[i].locationCharacters.Contains(character))
                return true;
        }

        return false;
    }

    public void OnCharacterJoined(CharacterProperty character)
    {
        character.transform.SetParent(transform);

        if (!locationCharacters.Contains(character))
            locationCharacters.Add(character);
    }

    public void OnCharacterLeft(CharacterProperty character)
    {
        locationCharacters.Remove(character);

        character.characterLocation = null;
    }

    public void OnLocationChangeStart()
    {
        for (int i = 0; i < locationChangeButtons.Length; i++)
        {
            locationChangeButtons[i].SetArrowEnabled(false);
        }
    }

    public void OnLocationChangeEnd()
    {
        bool arrowIsActive = Singleton<SceneLocationController>.instance.actualLocation == this;

        for (int i = 0; i < locationChangeButtons.Length; i++)
        {
            locationChangeButtons[i].SetArrowEnabled(arrowIsActive);
        }
    }

    public AudioSource GetAvailableAudioSource()
    {
        AudioSource result = null;

        if (locationAudioSources.Length > locationAudioSourcesAssigned)
            result = locationAudioSources[locationAudioSourcesAssigned];

        locationAudioSourcesAssigned++;

        if (locationAudioSourcesAssigned >= locationAudioSources.Length)
            locationAudioSourcesAssigned = 0;

        return result;
    }
}
