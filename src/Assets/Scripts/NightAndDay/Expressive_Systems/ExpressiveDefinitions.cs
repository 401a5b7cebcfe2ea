/*
 * Gender and age categories for characters, each starting with an unset value.
 */
using UnityEngine;

public enum CharacterGender {
	Undefined,
	Male,
	Female
}

public enum CharacterAge {
	None,
	Adult,
	Teen
}
