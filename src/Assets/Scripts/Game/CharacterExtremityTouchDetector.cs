/*
 * Sends the start of a drag on this body part to the parent CharacterProperty through
 * OnExtremityDrag; the empty OnDrag lets Unity begin the drag.
 */
using UnityEngine;
using ZenraNia;
using UnityEngine.EventSystems;

public class CharacterExtremityTouchDetector : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    public CharacterBodyPart detectorBodyPart;
    CharacterProperty character;

    public void OnBeginDrag(PointerEventData eventData)
    {
        character.OnExtremityDrag(detectorBodyPart, eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {}

    void Awake()
    {
        character = GetComponentInParent<CharacterProperty>();
    }
}
