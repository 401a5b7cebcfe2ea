/*
 * Each tap flips side between 0 and 1 and then notifies the door controller; enabling or disabling
 * the collider turns tapping on or off.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SlidingDoorTapReaction : MonoBehaviour, IFeedbackAction
{
	public SlidingDoorController slidingDoorController;

	public Collider tapDetector;

	public int side;

    public void SetTapDetector(bool isEnabled)
    {
        tapDetector.enabled = isEnabled;
    }

	void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
	{
		if (side == 0) {
			side = 1;
		} else {
			side = 0;
		}

		slidingDoorController.OnDoorSlided();
	}
}
