/*
 * Lets the drinkable on a parent object be refilled while it is held over a matching dispenser.
 * CheckReactionConditions claims the dispenser and interactable, OnDragOver starts a half-second
 * wait, and a drag exit or drop cancels it through EndReaction. Once the wait ends, the dispenser
 * shows its serving transition, the content takes the dispenser type and the drinkable refills.
 */
using System.Collections;
using UnityEngine;

public class DrinkablePropertyReceiver : ReceiverReaction
{
    /// <summary>
    /// Found in Start on this object or a parent; the condition check reads it, so Start must have
    /// run first.
    /// </summary>
    private DrinkableProperty drinkableProperty;
    private DrinkDispenser dispenser;
    private IEnumerator waitForDispense;
    private bool isWaitingForDispense;


    // Overriden Methods

    public override bool CheckReactionConditions(Interactable interactable)
    {
        // Verify if dropObject is a cup and if his valid to dispense drink 
        if (drinkableProperty.drinkContent == null) return false;
        // Drinkables holding more than 60 get no refill; exactly 60 still passes.
        if (drinkableProperty.drinkAmount > 60f) return false;

        // Verify if the cup are free
        if (this.interactableToReact != null) return false;

        // Verify if dropOverObject is a dispenser and if his equals to the cup drink
        var dispenserComponent = interactable.GetComponent<DrinkDispenser>();

        // A match stores the dispenser for the coroutine and claims the interactable, so later
        // candidates fail the check above until EndReaction clears it.
        if (dispenserComponent != null && drinkableProperty.drinkContent.CheckContent(dispenserComponent.dispenserDrinkType))
        {
            this.dispenser = dispenserComponent;
            this.interactableToReact = interactable;
            return true;
        }

        return false;
    }

    public override bool OnDragOver(Interactable interactable, bool isCapturedByOtherReceiver = false)
    {
        // The flag stops repeated drag-over calls from starting a second wait.
        if (this.interactableToReact == interactable && !this.isWaitingForDispense)
        {
            isWaitingForDispense = true;
            waitForDispense = StartReaction();
            StartCoroutine(waitForDispense);
            return true;
        }

        return false;
    }

    public override void OnDragExit(Interactable interactable)
    {
        if (interactable == this.interactableToReact)
        {
            EndReaction();
        }
    }

    public override bool OnDropOver(Interactable interactable)
    {
        if (interactable == interactableToReact)
        {
            EndReaction();
        }

        return false;
    }


    // Methods

    public void EndReaction ()
    {
        if (waitForDispense != null)
        {
            StopCoroutine(waitForDispense);
        }
        this.isWaitingForDispense = false;
        interactableToReact = null;
        this.dispenser = null;
    }

    private IEnumerator StartReaction ()
    {
        yield return new WaitForSeconds(0.5f);
        dispenser.ShowServingTransition();
        drinkableProperty.drinkContent.SetContent(dispenser.dispenserDrinkType);
        drinkableProperty.Refill();
        EndReaction();
    }


    // Private Methods

    private void Start()
    {
        this.drinkableProperty = GetComponentInParent<DrinkableProperty>();
    }
}
