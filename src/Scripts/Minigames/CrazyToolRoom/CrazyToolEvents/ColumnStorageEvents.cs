/*
 * Storing an item in the column moves the art camera to a fixed position and disables the
 * character captor collider; releasing the item re-enables that collider.
 */
using UnityEngine;
using UnityEngine.Events;

public class ColumnStorageEvents : MonoBehaviour, IStorageEvent
{
	[Header("Art Camera")]
	public Transform artCamera;
	public Vector3 artCameraPosition;

	[Header("Character Captor")]
	[Space(12)]
	public Collider characterCaptorCollider;

	void IStorageEvent.OnReleasedInteractable(Interactable interactable)
	{
		characterCaptorCollider.enabled = true;
	}

	void IStorageEvent.OnStoredInteractable(Interactable interactable, bool isStart)
	{
		artCamera.localPosition = artCameraPosition;
		characterCaptorCollider.enabled = false;
	}
}
