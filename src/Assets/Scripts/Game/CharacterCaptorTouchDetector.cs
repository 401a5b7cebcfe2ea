/*
 * Passes the start of a drag on this collider to the CharacterCaptor in its parents, which
 * releases the captured character; the empty OnDrag is there because Unity only starts drags on
 * IDragHandler objects.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterCaptorTouchDetector : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    public Collider touchCollider { get; private set; }
    CharacterCaptor characterCaptor;

    public void OnBeginDrag(PointerEventData eventData)
    {
        characterCaptor.ReleaseCapturedCharacter(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {}

    void Awake()
    {
        touchCollider = GetComponent<Collider>();
        characterCaptor = GetComponentInParent<CharacterCaptor>();
    }
}
