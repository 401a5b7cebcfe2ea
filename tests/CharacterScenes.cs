// Scene builders for the character, captor, dock and intro tests (jobs 2, 7, 32 to 36).
using System;
using UnityEngine;
using Example;
using static Example.SceneBuilder;
using static TestScenes;
using Object = UnityEngine.Object;

public class IntroScene
{
	public Room room;
	public Introduction intro;
	public CharacterProperty[] male = new CharacterProperty[5], female = new CharacterProperty[5];
	public CharacterProperty teacher, librarian;
}

public static class CharacterScenes
{
	/// <summary>Persistent objects and the small room (with `more` added to it in the same load), in Playing state.</summary>
	public static (Persistent p, Room room) RoomWith(Action<Room> more) => PlayingRoom(r => { DockOnCamera(r); more(r); });

	/// <summary>A character with limb touch detectors (in front of the body) and limb receivers on layer 13.</summary>
	public static CharacterProperty Character(string name, Transform parent, Vector3 localPosition, LocationController location = null,
		CharacterAge age = CharacterAge.Teen, CharacterGender gender = CharacterGender.Female)
	{
		CharacterProperty c = BuildCharacter(name, parent, localPosition, location, age, gender);
		CharacterBodyPart[] parts = { CharacterBodyPart.Face, CharacterBodyPart.Head, CharacterBodyPart.LeftArm, CharacterBodyPart.RightArm, CharacterBodyPart.WholeBody };
		Vector3[] at = { new Vector3(0f, 0.55f, -0.4f), new Vector3(0f, 0.9f, -0.4f), new Vector3(-0.5f, 0.1f, -0.4f), new Vector3(0.5f, 0.1f, -0.4f), new Vector3(0f, -0.5f, -0.4f) };
		for (int i = 0; i < parts.Length; i++) {
			c.touchDetectors[i].transform.localPosition = at[i];
			CharacterBodyPart part = parts[i];
			Add<CharacterExtremityTouchDetector>(c.touchDetectors[i].gameObject, d => d.detectorBodyPart = part);
			Limb(c.touchDetectors[i].transform.parent, part, at[i] + new Vector3(0f, 0f, 0.4f), 0.4f);
		}
		c.containerHandL.localPosition = at[2] + new Vector3(0f, 0f, 0.4f);
		c.containerHandR.localPosition = at[3] + new Vector3(0f, 0f, 0.4f);
		c.containerMouth.parent.localPosition = new Vector3(0f, 0.5f, 0f);
		return c;
	}

	/// <summary>Hair (2 cuts x 3 colours), beards (2 x 3), three eye colours, two skin groups of three, and the CharacterAppearance.</summary>
	public static CharacterAppearance Look(CharacterProperty c, int haircut, int hairColor, int beard, int eyes, int skin)
	{
		c.containerHair = Group("Hair", c.containerHead, 2, 3);
		c.containerBeard = Group("Beard", c.containerHead, 2, 3);
		for (int i = 0; i < 3; i++) Obj("Eye" + i, c.containerEyesNormal);
		Transform view = c.transform.Find("View");
		return Add<CharacterAppearance>(c.gameObject, a => {
			a.skinGroups = new[] { Group("Body", view, 3, 0), Group("Arms", view, 3, 0) };
			a.startingHaircut = haircut;
			a.startingHairColor = hairColor;
			a.startingBeard = beard;
			a.startingEyeColor = eyes;
			a.startingSkinColor = skin;
		});
	}

	static Transform Group(string name, Transform parent, int count, int subCount)
	{
		Transform group = Obj(name, parent).transform;
		for (int i = 0; i < count; i++) {
			Transform child = Obj(name + i, group).transform;
			for (int j = 0; j < subCount; j++) Obj(name + i + "_" + j, child);
		}
		return group;
	}

	/// <summary>A seat, bed or bench: layer-13 collider with a CharacterCaptor, one spot for `age`, and its touch detector in front.</summary>
	public static CharacterCaptor Captor(string name, Transform parent, Vector3 localPosition, CharacterAge age, CharacterState state, Vector3 spotPosition)
	{
		GameObject go = Obj(name, parent, localPosition, 13);
		Box(go, new Vector3(1.2f, 1.2f, 1.2f));
		Transform seat = Obj("Seat", go.transform).transform;
		GameObject touch = Obj("TouchDetector", go.transform, new Vector3(0f, 0f, -0.8f));
		Box(touch, new Vector3(1f, 1.6f, 0.2f));
		Add<CharacterCaptorTouchDetector>(touch);
		return Add<CharacterCaptor>(go, c => {
			c.characterSpots = new[] { Spot(age, state, spotPosition) };
			c.transformParentWhenCaptured = seat;
			c.deltaOnReleasing = new Vector3(0f, 0f, -1f);
		});
	}

	/// <summary>An item that can be held in the hands.</summary>
	public static WearableProperty Wearable(string name, Transform parent, Vector3 localPosition)
	{
		Interactable item = BuildItem(name, parent, localPosition, false);
		return Add<WearableProperty>(item.gameObject, w => w.allowedBodyPart = new[] { CharacterBodyPart.LeftArm, CharacterBodyPart.RightArm });
	}

	/// <summary>
	/// Moves the room's dock onto the camera (buttons below the screen's bottom edge until it opens), gives the slider,
	/// the arrows and a put-back receiver their colliders.
	/// </summary>
	public static CharacterSelectionDock DockOnCamera(Room room)
	{
		CharacterSelectionDock dock = room.controller.characterSelectionDock;
		dock.transform.SetParent(Camera.main.transform, false);
		dock.charactersGroup.localPosition = new Vector3(0f, -3.5f, 5.5f);
		dock.slider.transform.localPosition = new Vector3(4.5f, -2.9f, 5.5f);
		Box(dock.slider.gameObject, new Vector3(0.8f, 0.5f, 0.1f));
		dock.leftCharacterArrow.transform.localPosition = new Vector3(-4.5f, -2.6f, 5.5f);
		dock.rightCharacterArrow.transform.localPosition = new Vector3(4.5f, -2.2f, 5.5f);
		foreach (GameObject arrow in new[] { dock.leftCharacterArrow, dock.rightCharacterArrow }) {
			Box(arrow, new Vector3(0.5f, 0.4f, 0.1f));
			Add<CharacterSelectionArrowTouchDetector>(arrow, a => { a.characterSelectionDock = dock; a.delta = arrow == dock.leftCharacterArrow ? 1f : -1f; });
		}
		GameObject detector = Obj("PutBackDetector", dock.transform, new Vector3(0f, -2.9f, 6.5f), 13);
		Box(detector, new Vector3(12f, 1.6f, 0.3f));
		Add<CharacterSelectionDetector>(detector, d => { d.dock = dock; d.positionDelta = -1; });
		return dock;
	}

	/// <summary>The intro's scene on top of the small room: the classroom starts the game, the garden is the plaza.</summary>
	public static IntroScene BuildIntro()
	{
		var s = new IntroScene();
		Room r = s.room = BuildRoom();
		CharacterSelectionDock dock = DockOnCamera(r);
		LocationController library = BuildLocation("Library", 3, new Vector3(-40f, 0f, 0f));
		LocationController busStop = BuildLocation("BusStop", 4, new Vector3(40f, 0f, 0f));
		LocationController hall = BuildLocation("Hall", 5, new Vector3(0f, 0f, 40f));
		LocationController cafe = BuildLocation("Cafe", 6, new Vector3(20f, 0f, 40f));
		Transform plaza = Items(r.second);
		for (int i = 0; i < 5; i++) {
			s.male[i] = Character("Boy" + i, plaza, new Vector3(i - 2f, 0f, 12f), r.second, CharacterAge.Teen, CharacterGender.Male);
			s.female[i] = Character("Girl" + i, plaza, new Vector3(i - 2f, 0f, 14f), r.second);
			DockButton(dock, s.male[i]);
			DockButton(dock, s.female[i]);
		}
		Transform classroom = Items(r);
		s.teacher = Character("Teacher", classroom, new Vector3(3f, 0f, 13f), r.first, CharacterAge.Adult, CharacterGender.Male);
		s.librarian = Character("Librarian", classroom, new Vector3(-3f, 0f, 13f), r.first, CharacterAge.Adult);
		Vector3 seat = new Vector3(0f, 0.3f, 0f);
		Transform cam = Camera.main.transform;
		GameObject go = Obj("Introduction");
		s.intro = Add<Introduction>(go, i => {
			i.cameraTransform = cam;
			i.fountainParticles = Particles("Fountain", go.transform);
			i.sunBeam = Obj("SunBeam", go.transform).transform;
			i.classFacade = Obj("Facade", r.first.transform).transform;
			i.classDoor = Obj("Door", r.first.transform).transform;
			i.dockSlider = dock.slider;
			i.librarian = s.librarian;
			i.teacher = s.teacher;
			i.maleTeen = (CharacterProperty[])s.male.Clone();
			i.femaleTeen = (CharacterProperty[])s.female.Clone();
			i.teacherReceiver = Captor("TeacherDesk", classroom, new Vector3(4f, 0f, 15f), CharacterAge.Adult, CharacterState.Seated, seat);
			i.teen1Receiver = Captor("Desk1", classroom, new Vector3(-1f, 0f, 15f), CharacterAge.Teen, CharacterState.Seated, seat);
			i.teen2Receiver = Captor("Desk2", classroom, new Vector3(1f, 0f, 15f), CharacterAge.Teen, CharacterState.Seated, seat);
			i.benchReceiver = Captor("Bench", plaza, new Vector3(0f, 0f, 15f), CharacterAge.Teen, CharacterState.Seated, seat);
			i.librarySeat = Captor("LibrarySeat", library.transform, new Vector3(0f, 0f, 12f), CharacterAge.Adult, CharacterState.Seated, seat);
			i.busStopBench = Captor("BusStopBench", busStop.transform, new Vector3(0f, 0f, 12f), CharacterAge.Teen, CharacterState.Seated, seat);
			i.startingLocation = r.first;
			i.libraryLocation = library;
			i.busStopLocation = busStop;
			i.hallLocation = hall;
			i.cafeLocation = cafe;
			i.centralPlazaLocation = r.second;
			i.waypoints = new Transform[0];
		});
		Clips(s.intro);
		Object.FindObjectOfType<GameUIManager>().Introduction = s.intro;
		return s;
	}
}
