/*
 * Base for components that react when an interactable is dragged or dropped onto them; every hook
 * here declines or does nothing, so subclasses override only the stages they use.
 */
using UnityEngine;

public abstract class ReceiverReaction : MonoBehaviour
{
    /// <summary>
    /// The interactable a subclass has accepted, set by its condition check or by
    /// SetInteractableToReact.
    /// </summary>
    protected Interactable interactableToReact;

    public virtual bool CheckReactionConditions (Interactable interactable)
    {
        return false;
    }

    public virtual void SetInteractableToReact (Interactable interactable) { interactableToReact = interactable; }

    public virtual bool OnDragOver(Interactable interactable, bool isCapturedByOtherReceiver = false)
    {
        return false;
    }

    public virtual void OnDragExit(Interactable interactable)
    {
        // Customize if it need
    }

    public virtual bool OnDropOver (Interactable interactable)
    {
        return false;
    }

    public virtual void OnDropWithoutReaction(Interactable interactable)
    {
        // Customize if it need
    }
}
