/*
 * Stages of the app, from start through intro and title to play and pause.
 */
using UnityEngine;

public enum GameState {
	AppStart,
	Intro,
	GameTitle,
	Playing,
	Paused
}
