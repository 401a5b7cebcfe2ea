// Scene pieces for the item tests: items, receivers, storages, a character that wears, eats and drinks, and finger moves.
using System.Linq;
using UnityEngine;
using Example;
using static Example.SceneBuilder;
using static TestScenes;

public static class ItemScenes
{
	/// <summary>
	/// Creates a new child named name under the child found at path, "View" by default.
	/// </summary>
	public static Transform Child(Component c, string name, string path = "View") => Obj(name, c.transform.Find(path)).transform;

	/// <summary>A thin storage with two slots in front of it per size group; with a touch detector items come out from the storage.</summary>
	public static ReceiverStorage Storage(Room room, Vector3 pos, bool touchDetector, params StorableSize[] sizes)
	{
		GameObject go = Obj("Storage", Items(room), pos, 13);
		Box(go, new Vector3(1.2f, 1.2f, 0.2f));
		ReceiverStorage s = SceneBuilder.Add<ReceiverStorage>(go, r => r.interactablesStoredOnStart = new StorableProperty[0]);
		foreach (StorableSize size in sizes) {
			Transform g = Obj(size + "Group", go.transform).transform;
			// Two slots per size group, 0.4 in front of the storage at x = -0.25 and x = 0.25.
			for (int i = 0; i < 2; i++) Obj("Slot" + i, g, new Vector3(0.5f * i - 0.25f, 0f, -0.4f));
			// The field name is built from the size, e.g. Small gives "destinationSmall", but Book
			// gives "destinationBooks".
			Set(s, "destination" + (size == StorableSize.Book ? "Books" : size.ToString()), g);
		}
		if (touchDetector) {
			// The touch detector stands 0.8 in front, ahead of the slots at 0.4, so it is hit
			// before the stored items.
			GameObject t = Obj("TouchDetector", go.transform, new Vector3(0f, 0f, -0.8f), 8);
			s.touchDetector = Box(t, new Vector3(1.2f, 1.2f, 0.1f));
			SceneBuilder.Add<StorageTouchDetector>(t);
		}
		return s;
	}

	/// <summary>Clothes with a top part, and a skirt when they dress the whole body.</summary>
	public static OutfitProperty Outfit(Room room, string name, Vector3 pos, CharacterBodyPart part)
	{
		Interactable i = Item(name, Items(room), pos, InteractableType.Clothes);
		Transform parts = Obj("Parts", i.transform).transform;
		return Add<OutfitProperty>(i, o => {
			o.bodyPart = part;
			o.outfitPartsGroup = parts;
			o.bodyUp = Obj("Top", parts).transform;
			// Only whole-body outfits get a skirt; for other parts the pelvis stays unset.
			if (part == CharacterBodyPart.WholeBody) o.pelvis = Obj("Skirt", parts).transform;
		});
	}

	public static WearableProperty Wearable(Interactable i, CharacterBodyPart part, bool hideHair = false) =>
		Add<WearableProperty>(i, w => { w.allowedBodyPart = new[] { part }; w.hideHairOnWearing = hideHair; });

	/// <summary>A cup holding water, with its full/empty views and a clip when it runs dry.</summary>
	public static DrinkableProperty Cup(Room room, Vector3 pos, float amount)
	{
		Interactable cup = Item("Cup", Items(room), pos);
		Transform content = Child(cup, "Content");
		Add<DrinkablePropertyContent>(cup, c => c.drinkContents = new[] { new DrinkContent { contentObject = Obj("Water", content).gameObject, contentType = DrinkType.Water } });
		Add<SwitchViewOnDrinkDepleted>(cup, v => { v.viewOnDrinkFull = Child(cup, "Full").gameObject; v.viewOnDrinkDepleted = Child(cup, "Empty").gameObject; });
		Add<PlayClipOnDrinkDepleted>(cup, c => c.drinkDepletedClip = new AudioClip("depleted", 1f));
		// Only teens can drink from this cup.
		return Add<DrinkableProperty>(cup, d => { d.supportedAges = new[] { CharacterAge.Teen }; d.drinkAmountOnStart = amount; d.contentGroup = content; });
	}

	/// <summary>
	/// The example character plus bones with the default clothes, hair (2 cuts x 7 colours, each with a "HideWithHat" group),
	/// appearance, outfit, lab hair colour, receivers on face, head, right arm and whole body, and a head touch detector in front.
	/// </summary>
	public static CharacterProperty Character(Room room, Vector3 pos)
	{
		CharacterProperty c = BuildCharacter("Kid", Items(room), pos, room.first);
		Transform view = c.transform.Find("View");
		Transform Bone(string name, float x, float y, string clothes = null)
		{
			Transform b = Obj(name, view, new Vector3(x, y, 0f)).transform;
			if (clothes != null) Obj(clothes, b);
			return b;
		}
		c.containerHip = Bone("Hip", 0f, 0.5f, "Character_Shorts_Default");
		c.containerBody = Bone("Body", 0f, 0.9f, "Character_Shirt_Default");
		c.containerArmUpL = Bone("ArmUpL", 0.3f, 1f, "Character_Shirt_Default_Sleeve_L");
		c.containerArmUpR = Bone("ArmUpR", -0.3f, 1f, "Character_Shirt_Default_Sleeve_R");
		c.containerLegUpL = Bone("LegUpL", 0.1f, 0.4f, "Character_Shorts_Leg_L");
		c.containerLegUpR = Bone("LegUpR", -0.1f, 0.4f, "Character_Shorts_Leg_R");
		c.containerArmDwL = Bone("ArmDwL", 0.4f, 0.7f);
		c.containerArmDwR = Bone("ArmDwR", -0.4f, 0.7f);
		c.containerLegDwL = Bone("LegDwL", 0.1f, 0.1f);
		c.containerLegDwR = Bone("LegDwR", -0.1f, 0.1f);
		c.containerHair = Obj("Hair", c.containerHead).transform;
		// Builds Hair/Cut0..1/Colour0..6/HideWithHat; HairShown indexes this tree by hairNum and
		// hairColorNum, so those must stay in 0..1 and 0..6.
		for (int cut = 0; cut < 2; cut++) {
			Transform t = Obj("Cut" + cut, c.containerHair).transform;
			for (int colour = 0; colour < 7; colour++) Obj("HideWithHat", Obj("Colour" + colour, t).transform);
		}
		Add<CharacterAppearance>(c, a => a.skinGroups = new Transform[0]);
		Add<CharacterOutfit>(c, o => { o.startingOutfit = new OutfitProperty[0]; o.startingWearables = new WearableProperty[0]; });
		Add<CharacterFlaskHairColor>(c);
		Limb(view, CharacterBodyPart.Face, new Vector3(0f, 1.4f, -0.3f), 0.3f);
		Limb(view, CharacterBodyPart.Head, new Vector3(0f, 2f, 0f), 0.3f);
		Limb(view, CharacterBodyPart.RightArm, new Vector3(-1f, 0.9f, 0f), 0.3f);
		Limb(view, CharacterBodyPart.WholeBody, new Vector3(0f, 0.5f, 0f), 0.3f);
		// Detector index 1 is used as the head one; it is moved 0.5 in front of the head and
		// marked as Head.
		GameObject head = c.touchDetectors[1].gameObject;
		head.transform.localPosition = new Vector3(0f, 2f, -0.5f);
		SceneBuilder.Add<CharacterExtremityTouchDetector>(head, d => d.detectorBodyPart = CharacterBodyPart.Head);
		return c;
	}

	/// <summary>
	/// Receivers are found by name, e.g. Face gives "View/FaceReceiver".
	/// </summary>
	public static Transform PartOf(CharacterProperty c, CharacterBodyPart part) => c.transform.Find("View/" + part + "Receiver");

	public static GameObject HairShown(CharacterProperty c) =>
		c.containerHair.GetChild(c.appearance.hairNum).GetChild(c.appearance.hairColorNum).Find("HideWithHat").gameObject;

	/// <summary>
	/// Checks direct children of the pool only, not deeper ones.
	/// </summary>
	public static bool AnyActive(GameObject pool) => Enumerable.Range(0, pool.transform.childCount).Any(i => pool.transform.GetChild(i).gameObject.activeSelf);
}
