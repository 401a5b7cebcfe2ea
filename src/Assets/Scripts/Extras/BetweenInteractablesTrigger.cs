using UnityEngine;

public class BetweenInteractablesTrigger : MonoBehaviour
{
	public bool isTouchingOtherInteractableTrigger { private set; get; }


	// Detect when this trigger is touching another trigger
	private void OnTriggerEnter (Collider other)
	{
		isTouchingOtherInteractableTrigger = true;
	}

	// Detect when this trigger exits the collision with another trigger
	private void OnTriggerExit (Collider other)
	{
		isTouchingOtherInteractableTrigger = false;
	}
}
