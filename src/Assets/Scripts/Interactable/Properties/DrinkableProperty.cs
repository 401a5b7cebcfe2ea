using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using ZenraNia;

/// <summary>
/// Allows the Interactable to be dragged to drink on Characters
/// </summary>
public class DrinkableProperty : CharacterInteraction
{
	public CharacterAge[] supportedAges;

	public float drinkAmountOnStart;

	public Transform contentGroup;


	// Drinkable amount
	public float drinkAmount { private set; get; }

	public DrinkablePropertyContent drinkContent { private set; get; }


	/// <summary>
	/// Always false. The setter still forwards to the base.
	/// </summary>
	public override bool shouldCharacterLook
	{
		get { return false; }
		protected set { base.shouldCharacterLook = value; }
	}

	private IDrinkPropertyEvent[] drinkEvents;

	private CharacterProperty drinkingCharacter;

	/// <summary>
	/// isWaitingForDrink covers the 0.5 s before StartDrinking sets isDrinking.
	/// </summary>
	private bool isWaitingForDrink, isDrinking;
	private IEnumerator startDrinkingDelayed;


	#region CharacterInteraction methods implementation


	/// <summary>
	/// Checks if drinking object is dragged over the face of a character of a supported age
	/// who can eat and is not occupied by another Interactable.
	/// </summary>
	/// <returns><c>true</c>, if reaction conditions was checked, <c>false</c> otherwise.</returns>
	/// <param name="character">Character.</param>
	/// <param name="receiverBodyPart">Receiver body part.</param>
	public override bool CheckReactionConditions (CharacterProperty character, CharacterBodyPart receiverBodyPart)
	{
		// Can drink to character's face if character's age is supported, the character can eat
		// and there's no other Interactable occupying the character
		if (receiverBodyPart == CharacterBodyPart.Face && drinkingCharacter == null && character.stateController.CheckIfStandOrSit (CharacterState.Eating)) {
			// A match also claims the character. Other characters are refused until StopDrinking
			// clears drinkingCharacter.
			foreach (CharacterAge supportedAge in supportedAges) {
				if (supportedAge == character.characterAge) {
					drinkingCharacter = character;
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Calls to Drink
	/// </summary>
	/// <param name="character">Character.</param>
	/// <param name="receiverBodyPart">Receiver body part.</param>
	/// <param name="isCapturedByOtherInteractable">Is captured by other interactable.</param>
	public override void OnDragOverCharacter (CharacterProperty character, CharacterBodyPart receiverBodyPart, bool isCapturedByOtherInteractable = false)
	{

		// Calls Drink function if character is drinking and Interactable is dragged over him
		if (receiverBodyPart == CharacterBodyPart.Face && character == drinkingCharacter) {
			if (isDrinking) {
				Drink ();
			}else if (!isWaitingForDrink && drinkAmount > 10f) {
				// Starts only above 10, the level Drink clamps to.
				isWaitingForDrink = true;
				// Kept so StopDrinking can cancel a start that is still pending.
				startDrinkingDelayed = StartDrinking ();
                StartCoroutine(startDrinkingDelayed);
			}
		}
	}

	public override void OnDragExitCharacter (CharacterProperty character, CharacterBodyPart receiverBodyPart)
	{
		if (receiverBodyPart == CharacterBodyPart.Face && character == drinkingCharacter) {
			StopDrinking ();
		}
	}

	/// <summary>
	/// Stops drinking when dropped over the drinking character's face
	/// </summary>
	/// <returns><c>true</c>, if over character was dropped, <c>false</c> otherwise.</returns>
	/// <param name="character">Character.</param>
	/// <param name="receiverBodyPart">Receiver body part.</param>
	public override bool OnDropOverCharacter (CharacterProperty character, CharacterBodyPart receiverBodyPart)
	{
		if (receiverBodyPart == CharacterBodyPart.Face && character == drinkingCharacter) {
			StopDrinking ();
		}

		// Always false, so OnEndDrag never counts this drop as handled.
		return false;
	}

	#endregion

	/// <summary>
	/// Updates the drink amount.
	/// </summary>
	/// <param name="newAmount">New amount.</param>
	public void UpdateDrinkAmount (float newAmount)
	{
		drinkAmount = newAmount;

		UpdateView ();
	}

	/// <summary>
	/// Refills the drinkable object
	/// </summary>
	public bool Refill ()
	{
		contentGroup.gameObject.SetActive (true);
		contentGroup.DOScale (Vector3.one, 0.5f);

		// UpdateView is not called here; the tween scales the content back to one instead.
		drinkAmount = 100;

		GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnLiquidRefill, SoundKitChannel.SFX_CHANNEL);

		foreach (IDrinkPropertyEvent drinkEvent in drinkEvents) {
			drinkEvent.OnDrinkRefill ();
		}
		return true;
	}

	/// <summary>
	/// Drink by subtracting drinkAmount by a crumb
	/// </summary>
	private void Drink ()
	{
		// One unit per drag-over step. For example, 10.5 drops to 9.5, is clamped to 10, and the
		// drink finishes.
		drinkAmount -= 1f;

		if (drinkAmount < 10 ) {
			drinkAmount = 10 ;
			FinishDrink ();
		} else {
			UpdateView ();
		}
	}

	/// <summary>
	/// Updates the view.
	/// </summary>
	private void UpdateView ()
	{
		// At 100 the scale is (1, 1, 1); at 10 it is (0.64, 0.1, 0.64).
		float percent = drinkAmount * 0.004f + 0.6f;

		if (contentGroup != null) {
			contentGroup.localScale = new Vector3 (percent, drinkAmount*0.01f, percent);
		}
	}

	/// <summary>
	/// Starts drinking by setting drinkingCharacter DrinkState to Drinking
	/// </summary>
    private IEnumerator StartDrinking() {
        yield return new WaitForSeconds(0.5f);
        isDrinking = true;
		drinkingCharacter.stateController.SetState (CharacterState.Drinking);
	}

	/// <summary>
	/// Finish this instance.
	/// </summary>
	private void FinishDrink ()
	{
		StopDrinking ();

		if (contentGroup != null) {
			contentGroup.gameObject.SetActive (false);
		}

		foreach (IDrinkPropertyEvent drinkEvent in drinkEvents) {
			drinkEvent.OnDrinkDepleted ();
		}
	}

	private void StopDrinking ()
	{
        if (startDrinkingDelayed != null)
            StopCoroutine(startDrinkingDelayed);
		// Reapplies the character's current state, but only if drinking had begun.
		if(isDrinking)
			drinkingCharacter.stateController.SetState (drinkingCharacter.stateController.characterState);

		isDrinking = false;
		isWaitingForDrink = false;

		// Releases the claim made in CheckReactionConditions.
		drinkingCharacter = null;
	}


	// Get all DrinkableEvents in Interactable
	void Start ()
	{
		drinkEvents = GetComponents<IDrinkPropertyEvent> ();

		drinkContent = GetComponent<DrinkablePropertyContent> ();

		drinkAmount = drinkAmountOnStart;

		UpdateView ();
	}
}
