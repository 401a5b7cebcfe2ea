/*
 * Passes character capture and release events to the linked RestroomToilet as its enter and leave
 * calls, and ignores the drag-over and drag-exit events.
 */
using UnityEngine;

public class RestroomToiletCharacterCaptorEvents : MonoBehaviour, ICharacterCaptorEvents
{
    public RestroomToilet toilet;

    void ICharacterCaptorEvents.OnCharacterCaptured(Interactable interactable)
    {
        toilet.OnCharacterIsInToilet();
    }

    void ICharacterCaptorEvents.OnCharacterReleased(Interactable interactable)
    {
        toilet.OnCharacterLeftToilet();
    }

    void ICharacterCaptorEvents.OnDragCharacterExit(Interactable interactable)
    {
        
    }

    void ICharacterCaptorEvents.OnDragCharacterOver(Interactable interactable)
    {
        
    }
}
