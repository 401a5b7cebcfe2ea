/*
 * Callbacks for entering a location and for a change to its numeric state.
 */
using UnityEngine;

public interface ILocationState {
    void OnLocationEnter();
	void OnLocationStateChange (int newState);
}
