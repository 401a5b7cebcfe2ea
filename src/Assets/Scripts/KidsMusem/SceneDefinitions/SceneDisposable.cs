/*
 * Callbacks marking the start and the end of a disposal.
 */
using UnityEngine;

public interface IDisposableEvent {

	void OnDisposeStart ();
	void OnDisposeEnd ();
}
