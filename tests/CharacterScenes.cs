// Scene builders for the character, captor and dock tests.
using System;
using UnityEngine;
using Example;
using static Example.SceneBuilder;
using static TestScenes;

public static class CharacterScenes
{
	/// <summary>Persistent objects and the small room (with `more` added to it in the same load), in Playing state.</summary>
	public static (Persistent p, Room room) RoomWith(Action<Room> more) => PlayingRoom(r => { DockOnCamera(r); more(r); });

	/// <summary>Hair (2 cuts x 3 colours), beards (2 x 3), three eye colours, two skin groups of three, and the CharacterAppearance.</summary>
	public static CharacterAppearance Look(CharacterProperty c, int haircut, int hairColor, int beard, int eyes, int skin)
	{
		// Each haircut is a child of the group and each hair colour a grandchild, so Hair1_2 is
		// cut 1 in colour 2; the tests find them by child order.
		c.containerHair = Group("Hair", c.containerHead, 2, 3);
		c.containerBeard = Group("Beard", c.containerHead, 2, 3);
		// Eye colours are plain children of containerEyesNormal, one per colour, with no
		// grandchildren.
		for (int i = 0; i < 3; i++) Obj("Eye" + i, c.containerEyesNormal);
		Transform view = c.transform.Find("View");
		return Add<CharacterAppearance>(c.gameObject, a => {
			// Skin groups hold one child per skin colour and no grandchildren, and both hang under
			// the View child.
			a.skinGroups = new[] { Group("Body", view, 3, 0), Group("Arms", view, 3, 0) };
			a.startingHaircut = haircut;
			a.startingHairColor = hairColor;
			a.startingBeard = beard;
			a.startingEyeColor = eyes;
			a.startingSkinColor = skin;
		});
	}

	/// <summary>
	/// Children are named name+i and grandchildren name+i+"_"+j. A subCount of 0 leaves each child
	/// empty.
	/// </summary>
	static Transform Group(string name, Transform parent, int count, int subCount)
	{
		Transform group = Obj(name, parent).transform;
		for (int i = 0; i < count; i++) {
			Transform child = Obj(name + i, group).transform;
			for (int j = 0; j < subCount; j++) Obj(name + i + "_" + j, child);
		}
		return group;
	}

	/// <summary>An item that can be held in the hands.</summary>
	public static WearableProperty Wearable(string name, Transform parent, Vector3 localPosition)
	{
		Interactable item = BuildItem(name, parent, localPosition, false);
		// Both arms are allowed, so the item can go in either hand.
		return Add<WearableProperty>(item.gameObject, w => w.allowedBodyPart = new[] { CharacterBodyPart.LeftArm, CharacterBodyPart.RightArm });
	}

}
