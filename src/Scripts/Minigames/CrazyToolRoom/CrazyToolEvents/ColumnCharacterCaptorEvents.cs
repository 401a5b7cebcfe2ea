/*
 * Moves the art camera to a teen or adult preset when the column captures a character, and
 * disables the column's storage collider while the character is held. Releasing the character
 * turns that collider back on, mirroring ColumnStorageEvents, so the column holds a character or a
 * stored item at one time. Drag events over the captor are ignored.
 */
using UnityEngine;
using UnityEngine.Events;

public class ColumnCharacterCaptorEvents : MonoBehaviour, ICharacterCaptorEvents
{
	[Header("Art Camera")]
	public Transform artCamera;
	public Vector3 artCameraPositionTeen;
	public Vector3 artCameraPositionAdult;

	[Header("Column Storage")]
	[Space(12)]
	public Collider storageCollider;

	void ICharacterCaptorEvents.OnDragCharacterExit(Interactable interactable)
	{
	}

	void ICharacterCaptorEvents.OnDragCharacterOver(Interactable interactable)
	{
	}

	void ICharacterCaptorEvents.OnCharacterCaptured(Interactable interactable)
	{
        // Non-character interactables and characters of other ages keep the current camera
        // position, but the storage collider is still disabled.
        if (interactable.character != null) {
            if (interactable.character.characterAge == CharacterAge.Teen) {
                artCamera.localPosition = artCameraPositionTeen;
            } else if (interactable.character.characterAge == CharacterAge.Adult) {
                artCamera.localPosition = artCameraPositionAdult;
            }
        }

		storageCollider.enabled = false;
	}

	void ICharacterCaptorEvents.OnCharacterReleased(Interactable interactable)
	{
		storageCollider.enabled = true;
	}
}
