/*
 * Callbacks for an item being worn by, or released from, a CharacterProperty.
 */
using UnityEngine;

public interface IWearableEvents {

	void OnWearing(CharacterProperty character);
	void OnReleaseFromWearing(CharacterProperty character);
}
