/*
 * A single action played in response to pointer event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface IFeedbackAction {

	void PlayFeedbackAction (PointerEventData eventData);
}
