/*
 * Makes this object a fixed dispenser that refills a dragged drinkable whose content accepts
 * dispenserDrinkType. A successful CheckReactionConditions claims the interactable; OnDragOver
 * then starts a half-second wait, and a drag exit or drop stops it early. When the wait finishes,
 * every IDrinkDispenserEvent on this object hears that dispensing started, the drinkable takes the
 * dispenser type and refills, and StopDispenser resets state and sends the ended events.
 */
using System.Collections;
using UnityEngine;

public class StaticDrinkDispenser : ReceiverReaction
{
    // Public Variables

    public DrinkType dispenserDrinkType;


    // Private Variables

    IDrinkDispenserEvent[] drinkDispenserEvents;
    IEnumerator waitForDispensing;
    /// <summary>
    /// Prevents repeated drag-over calls from starting a second wait while one is pending.
    /// </summary>
    bool isWaitingToDispense;


    // Overriden Methods

    public override bool CheckReactionConditions(Interactable interactable)
    {
        // Verify if dropObject is a drinkable
        if (interactable.drinkable == null) return false;
        // Drinkables holding more than 60 are turned away; 60 itself is accepted.
        if (interactable.drinkable.drinkAmount > 60f) return false;
        if (interactable.drinkable.drinkContent == null) return false;

        // Verify if the drinkable receptable the dispenser content
        if (interactable.drinkable.drinkContent.CheckContent(dispenserDrinkType))
        {
            this.interactableToReact = interactable;
            return true;
        }

        return false;
    }

    public override bool OnDragOver(Interactable interactable, bool isCapturedByOtherReceiver = false)
    {
        if (interactableToReact == interactable && !isWaitingToDispense)
        {
            isWaitingToDispense = true;
            waitForDispensing = StartDispenser();
            StartCoroutine(waitForDispensing);
            return true;
        }

        return false;
    }

    public override void OnDragExit(Interactable interactable)
    {
        if (interactable == interactableToReact)
        {
            StopDispenser();
        }
    }

    public override bool OnDropOver(Interactable interactable)
    {
        if (interactable == interactableToReact)
        {
            StopDispenser();
        }

        return false;
    }


    // Methods

    private IEnumerator StartDispenser ()
    {
        yield return new WaitForSeconds(0.5f);
        foreach (var events in drinkDispenserEvents)
        {
            events.OnDispenseStarted();
        }
        interactableToReact.drinkable.drinkContent.SetContent(dispenserDrinkType);
        interactableToReact.drinkable.Refill();
        StopDispenser();
    }

    private void StopDispenser ()
    {
        if (waitForDispensing != null)
        {
            StopCoroutine(waitForDispensing);
        }
        this.isWaitingToDispense = false;
        this.interactableToReact = null;
        // Ended events fire on every stop, including a drag exit or drop before the wait finished,
        // so listeners may get an end without a start.
        foreach (var events in drinkDispenserEvents)
        {
            events.OnDispenseEnded();
        }
    }


    // Private Methods

    private void Awake()
    {
        // Collected once in Awake, so event components added later are not notified.
        drinkDispenserEvents = GetComponents<IDrinkDispenserEvent>();
    }
}
