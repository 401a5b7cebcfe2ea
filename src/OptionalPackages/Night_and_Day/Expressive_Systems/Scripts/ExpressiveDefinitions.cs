/*
 * What a character is doing, and which body part is meant, with None for no part.
 */
using UnityEngine;

public enum CharacterState {
	Idle,
	Seated,
	LyingDown,
	InSelectionBar,
	ChangingClothes,
	OpeningMouth,
	Eating,
	Drinking
}

public enum CharacterBodyPart {
	None,
	LeftArm,
	RightArm,
	Head,
	WholeBody,
	BodyTop,
	BodyBottom,
	Face
}
