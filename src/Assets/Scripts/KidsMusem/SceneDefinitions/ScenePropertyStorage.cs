/*
 * Callbacks that pair a stored object with the storage holding it; isStart is false when the
 * caller omits it.
 */
using UnityEngine;

public interface IStorableEvent {

	void OnStored (ReceiverStorage storage);
	void OnReleased (ReceiverStorage storage);
}


public interface IStorageEvent {

	void OnStoredInteractable (Interactable interactable, bool isStart = false);
	void OnReleasedInteractable (Interactable interactable);
}
