/*
 * Handles clicks through the EventSystem pointer handler by asking the scene location controller
 * singleton to move to newLocation, unless a move is already in progress. It then fires each
 * ILocationChangeTransition component on this object, plays the room change sound and schedules an
 * optional extra clip. The arrow sprite found in Awake can be shown or hidden by callers.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using ZenraNia;
using UnityEngine.SceneManagement;

public class LocationChangeButton : MonoBehaviour, IPointerClickHandler
{
    public LocationController newLocation;

    public bool keepCameraHorizontalPosition;
    [Space(12)]
    [Header("Camera Movement")]
    public float transitionDuration = 1f;
    public float transitionDelay;

    [Space(12)]
    [Header("LocationChange AudioClip")]
    public AudioClip locationChangeClip;
    public float locationChangeClipDelay;

    private ILocationChangeTransition[] locationChangeTransitions;

    private SpriteRenderer arrowView;

    void Awake()
    {
        // Cached once here, so transition components added after Awake are not triggered.
        locationChangeTransitions = GetComponents<ILocationChangeTransition>();

        // The first SpriteRenderer found on this object or its children; it may be null, which
        // SetArrowEnabled tolerates.
        arrowView = GetComponentInChildren<SpriteRenderer>();
    }

    public void SetArrowEnabled(bool isArrowEnabled)
    {
        if (arrowView != null)
        {
            arrowView.gameObject.SetActive(isArrowEnabled);
        }
    }

    public void ChangeLocation()
    {
        // Extra clicks during a move are ignored, so transitions and sounds don't restart halfway.
        if (Singleton<SceneLocationController>.instance.isMovingToNewLocation)
            return;

        Singleton<SceneLocationController>.instance.MoveToNewLocation(newLocation, keepCameraHorizontalPosition, transitionDuration, transitionDelay);

        foreach (ILocationChangeTransition locationChangeTransition in locationChangeTransitions)
        {
            locationChangeTransition.OnLocationChanged();
        }

        Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.ChangeRoom);

        // A DOTween delayed call plays the extra clip after locationChangeClipDelay seconds.
        DOVirtual.DelayedCall(locationChangeClipDelay, () => PlayLocationChangeClip());
    }

    private void PlayLocationChangeClip()
    {
        if (locationChangeClip != null)
        {
            Singleton<GameManager>.instance.soundKit.PlayClip(locationChangeClip, SoundKitChannel.SFX_CHANNEL);
        }
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        ChangeLocation();
    }
}
