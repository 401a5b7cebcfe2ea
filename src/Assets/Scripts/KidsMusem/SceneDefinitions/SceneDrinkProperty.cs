/*
 * Callbacks for when drink dispensing starts and ends, and for when a drink is refilled or
 * emptied.
 */
using UnityEngine;

public interface IDrinkDispenserEvent {

	void OnDispenseStarted ();
	void OnDispenseEnded ();
}


public interface IDrinkPropertyEvent {
	void OnDrinkRefill ();
	void OnDrinkDepleted ();
}
