/*
 * Base for behaviours that react to touch phases on an item: tap, start, drag, about to end and
 * end. Every default does nothing and returns false, so subclasses override only the phases they
 * use.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class TouchEvent : MonoBehaviour
{
    [HideInInspector]
    public virtual int reactionPriority { get; set; }

    public virtual bool OnTap(PointerEventData eventData = null)
    {
        return false;
    }

    public virtual bool OnTouchStarted(PointerEventData eventData = null)
    {
        return false;
    }

    public virtual bool OnDrag(PointerEventData eventData = null)
    {
        return false;
    }

    public virtual bool OnTouchWillEnd(PointerEventData eventData = null)
    {
        return false;
    }

    public virtual bool OnTouchEnded(PointerEventData eventData = null)
    {
        return false;
    }
}
