/*
 * Moves the shared scene camera for one location. It either slides the camera sideways within
 * clamped bounds or turns the camera pivot about Y, and scrolling wins when both flags are set.
 * Input comes from pointer drags and from repeated edge reports by an interactable, which only
 * move the camera once it has stayed on the edge for half a second. SetLocationController must run
 * before Start, because Start reads the controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenraNia;
using UnityEngine.EventSystems;

public class LocationNavigation : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private const float locationScreenSize = 9.5f;

    private LocationController locationController;

    private float locationHorizontalPosition;
    private float locationExtendedBounds;

    /// <summary>
    /// The first edge report sets isWaitingToEdgeScroll, and isInteractableOnEdge is set only after
    /// the 0.5 s wait. Exiting the edge clears both.
    /// </summary>
    private bool isWaitingToEdgeScroll;
    private bool isInteractableOnEdge;

    private Coroutine edgeScrollCoroutine;

    public void SetLocationController(LocationController newLocationController)
    {
        locationController = newLocationController;
    }

    public void OnInteractableIsOnScreenEdge(float dir)
    {
        //Start waiting some time and if still on edge then starts to scroll the camera
        if (!isWaitingToEdgeScroll)
        {
            isWaitingToEdgeScroll = true;

            edgeScrollCoroutine = StartCoroutine(StartEdgeScroll());
        }
        else if (isInteractableOnEdge && locationController.allowScroll)
        {
            float movementDelta = dir * 0.1f;
            MoveCamera(movementDelta);
        }
        else if (isInteractableOnEdge && locationController.allowRotation)
        {
            Singleton<SceneLocationController>.instance.cameraPivot.Rotate(Vector3.up, dir * 0.15f);
        }
    }

    public void OnInteractableExitFromScreenEdge()
    {
        if (edgeScrollCoroutine != null)
        {
            StopCoroutine(edgeScrollCoroutine);
            edgeScrollCoroutine = null;
        }

        isInteractableOnEdge = false;
        isWaitingToEdgeScroll = false;
    }

    private System.Collections.IEnumerator StartEdgeScroll()
    {
        yield return new WaitForSeconds(0.5f);

        isInteractableOnEdge = true;
    }

    void Start()
    {
        // Example: a locationCenter of 2 gives 2 * 0.5 * 9.5 = 9.5 as the clamp center.
        locationHorizontalPosition = locationController.locationCenter * .5f * locationScreenSize;

        var screenSize = (float)Screen.width / (float)Screen.height;

        // This is an exact float comparison, so only scroll sizes of exactly 1.5 or 3 get extended
        // bounds. Any other size gives 0, which pins the camera x to the center. Example: a 16:9
        // screen (1.78) with size 1.5 gives 6.28 - 3.82 = 2.46 on either side.
        if (locationController.locationScrollSize == 1.5f)
        {
            locationExtendedBounds = 6.28f - screenSize * 2.15f;
        }
        else if (locationController.locationScrollSize == 3)
        {
            locationExtendedBounds = 13.38f - screenSize *2.15f;
        }
        else
            locationExtendedBounds = 0;
    }

    private void MoveCamera(float movementDelta)
    {
        var position = Singleton<SceneLocationController>.instance.cameraTransform.localPosition;
        position.x += movementDelta;
        position.x = Mathf.Clamp(position.x, locationHorizontalPosition - locationExtendedBounds, locationHorizontalPosition + locationExtendedBounds);
        Singleton<SceneLocationController>.instance.cameraTransform.localPosition = position;
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {

        // The delta is negated so the view follows the finger. A 100 pixel drag to the right moves
        // the camera 1 unit left, or turns the pivot 5 degrees.
        if (locationController.allowScroll)
        {
            MoveCamera(-eventData.delta.x * .01f);
        }
        else if (locationController.allowRotation)
        {
            Singleton<SceneLocationController>.instance.cameraPivot.Rotate(Vector3.up, eventData.delta.x * -0.05f);
        }
    }
}
