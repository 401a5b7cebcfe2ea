/*
 * Reports the end of this piece's disposal to the dispatcher that registered it, freeing that
 * dispatcher to drop another piece.
 */
using UnityEngine;

public class ReturnToGarbageDispatcher : MonoBehaviour, IDisposableEvent {

	LocationGarbageDispatcher dispatcher;

	public void SetGarbageDispatcher( LocationGarbageDispatcher newGarbageDispatcher ){
		dispatcher = newGarbageDispatcher;
	}

	public void OnDisposeEnd(){
		dispatcher.OnGarbageTrashed();
	}

	public void OnDisposeStart(){
	}
}
