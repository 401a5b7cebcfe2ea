using UnityEngine;

/// <summary>
/// The base for the Location Change Transitions
/// </summary>
public interface ILocationChangeTransition {

	/// <summary>
	/// Called when the location change is over.
	/// </summary>
	void OnLocationChanged ();
}
