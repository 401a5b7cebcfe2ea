/*
 * Enumerations of drink kinds and of disposable waste categories.
 */
using UnityEngine;

public enum DrinkType {
	Water,
	Coffee,
	Tea,
	Orange,
	Lemon
}

public enum DisposableType {
	Packaging,
	Paper,
	Organic
}
