/*
 * Callbacks a captor receives when an Interactable is captured, released, dragged over or dragged
 * out.
 */
using UnityEngine;

public interface ICharacterCaptorEvents {

	void OnCharacterCaptured (Interactable interactable);
	void OnCharacterReleased (Interactable interactable);

	void OnDragCharacterOver (Interactable interactable);
	void OnDragCharacterExit (Interactable interactable);
}
