/*
 * Categories that tag interactable objects and storable objects, and size classes for stored
 * items.
 */
using UnityEngine;

public enum InteractableType {
	Generic,
	Character,
	Clothes,
	Paper,
	WateringCan,
	PaintBrush,
	WoodTool,
	Book,
	ClassBoardChalk,
	ClassBoardEraser,
	VolcanoSoda,
	VolcanoVinegar,
	PlantSeed,
	LabColoredFlasket,
	RestRoomMop,
	ToiletPaper
}

public enum StorableType {
	Generic,
	FireExtinguisher,
	ConveyorFood,
	WoodPlank,
	WoodTool,
	PaintBrush,
	ExamSheet,
	LaboratoryBattery,
	LaboratoryGear,
	LaboratoryBeaker,
	ClassBoard,
	/// <summary>
	/// Both has the same value as Generic, so the two compare equal and a switch cannot list them
	/// as separate cases.
	/// </summary>
	Both = Generic
}

public enum StorableSize {
	Null,
	Book,
	Small,
	Medium,
	Large,
	ExtraLarge,
	Costume
}
