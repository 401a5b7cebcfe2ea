// Character look, states, captors, limbs and the character dock.
using System.Linq;
using UnityEngine;
using Xunit;
using Example;
using static CharacterScenes;
using static Example.SceneBuilder;
using static TestScenes;

/// <summary>
/// Every test builds the small room through RoomWith, drives it only with pointer input and engine
/// frames, and ends by asserting that errors is empty, so anything collected there fails the test
/// even when its other checks pass.
/// </summary>
public class CharacterTests : GameTest
{
	/// <summary>
	/// Reads activeSelf of one child, which ignores whether the group and its parents are active,
	/// so it checks only which child is switched on inside the group.
	/// </summary>
	static bool On(Transform group, int child) => group.GetChild(child).gameObject.activeSelf;

	[Fact]
	public void CharacterWakesWithItsStartingHaircutColourBeardEyesAndSkin()
	{
		CharacterAppearance look = null;
		// With these arguments the expectations below are: hair child 1 showing colour child 2;
		// beard child 1, one below the beard argument 2, showing colour child 2, the same index as
		// hairColor; eye 1; and skin child 2.
		var (p, room) = RoomWith(r => look = Look(r.character, 1, 2, 2, 1, 2));
		CharacterProperty c = room.character;

		Assert.False(On(c.containerHair, 0));
		Assert.True(On(c.containerHair, 1));
		Assert.True(On(c.containerHair.GetChild(1), 2) && !On(c.containerHair.GetChild(1), 0));
		Assert.True(On(c.containerBeard, 1) && !On(c.containerBeard, 0));
		Assert.True(On(c.containerBeard.GetChild(1), 2) && !On(c.containerBeard.GetChild(1), 1));
		Assert.True(On(c.containerEyesNormal, 1) && !On(c.containerEyesNormal, 0) && !On(c.containerEyesNormal, 2));
		// Both skin groups built by Look must show the same child, 2, matching the skin argument.
		foreach (Transform skin in look.skinGroups)
			Assert.True(On(skin, 2) && !On(skin, 0) && !On(skin, 1));
		Assert.Empty(errors);
	}

	[Fact]
	public void CharacterPosesBlinksSitsAndEatsWithoutLeavingItsSeat()
	{
		// Seeding Random makes every value drawn from it in this test repeat from run to run, so
		// the 40-second checks below come out the same each time.
		Random.InitState(3);
		CharacterProperty girl = null;
		CharacterCaptor chair = null;
		Interactable cookie = null;
		var (p, room) = RoomWith(r => {
			Transform items = Items(r);
			girl = Character("Girl", items, new Vector3(-3f, 0f, 13f), r.first);
			// The chair is built for the Teen age with the Seated state and a (0, 0.3, 0) offset,
			// and the cookie's edible ages list only Teen.
			chair = Captor("Chair", items, new Vector3(-1f, 0f, 14f), CharacterAge.Teen, CharacterState.Seated, new Vector3(0f, 0.3f, 0f));
			cookie = BuildItem("Cookie", items, new Vector3(-0.5f, 1.8f, 10f), true);
			Add<EdibleProperty>(cookie.gameObject, e => e.supportedAges = new[] { CharacterAge.Teen });
		});
		Animator animator = girl.view.GetComponent<Animator>();
		Assert.Equal(CharacterState.Idle, girl.stateController.characterState);
		// Before any frame is stepped, the girl is Idle and the standing trigger is already set.
		Assert.True(animator.IsTriggerSet("PositionStand"));

		float smallestEye = 1f;
		// Steps frames until about 40 seconds of frame time have passed, for example 2400 frames
		// if frameDeltaTime is 1/60 s, and keeps the smallest vertical scale of the normal eyes
		// container; a value below 0.2 is taken as a blink having happened.
		for (float t = 0; t < 40f; t += Engine.frameDeltaTime) {
			Engine.Step();
			smallestEye = Mathf.Min(smallestEye, girl.containerEyesNormal.localScale.y);
		}
		Assert.True(smallestEye < 0.2f);
		// At least one trigger whose name starts with RandomPose must have fired during those
		// frames.
		Assert.Contains(animator.triggerLog, name => name.StartsWith("RandomPose"));

		// The pickup sound must already be playing while the girl is held over the chair, before
		// release.
		Hold(ScreenOf(girl), Over(chair));
		Assert.True(Playing(p.sceneSound.teenFemalePickup));
		Engine.PointerUp(Over(chair));
		// One Step after release is enough for the capture, since state, parent and a single
		// PositionSit trigger are checked right after it.
		Engine.Step();
		Assert.Equal(CharacterState.Seated, girl.stateController.characterState);
		Assert.Same(chair.transformParentWhenCaptured, girl.transform.parent);
		Assert.Equal(1, animator.triggerLog.Count(n => n == "PositionSit"));

		Transform face = girl.view.Find("FaceReceiver");
		// Holding the cookie over the face receiver opens the mouth and plays the open-mouth sound
		// while it is still being dragged.
		Hold(ScreenOf(cookie), Over(face));
		Assert.True(girl.containerMouth.gameObject.activeSelf);
		Assert.True(Playing(p.sceneSound.teenFemaleOpenMouth));
		Engine.PointerUp(Over(face));
		// The eating sound plays 0.3 s after the drop, and 2 s later the mouth is closed again.
		Engine.Run(0.3f);
		Assert.True(Playing(p.sceneSound.characterEating));
		Engine.Run(2f);
		Assert.False(girl.containerMouth.gameObject.activeSelf);
		Assert.Equal(CharacterState.Seated, girl.stateController.characterState);
		// The PositionSit count going from 1 to 2 shows that the sit trigger fired again after
		// eating, while state and parent show the girl never left the chair.
		Assert.Equal(2, animator.triggerLog.Count(n => n == "PositionSit"));
		Assert.Same(chair.transformParentWhenCaptured, girl.transform.parent);
		Assert.Empty(errors);
	}

	[Fact]
	public void CharacterLiesOnTheBedAndIsDraggedOutAgain()
	{
		CharacterCaptor bed = null;
		var (p, room) = RoomWith(r => bed = Captor("Bed", Items(r), new Vector3(1f, 0f, 14f),
			CharacterAge.Teen, CharacterState.LyingDown, new Vector3(0f, 0.5f, 0f)));
		CharacterProperty teen = room.character;

		Hold(ScreenOf(teen), Over(bed));
		Engine.PointerUp(Over(bed));
		Engine.Step();
		Assert.Same(bed.transformParentWhenCaptured, teen.transform.parent);
		// Assert.Equal uses the exact per-component Equals, not the approximate ==, so the local
		// position must match the bed's (0, 0.5, 0) offset exactly.
		Assert.Equal(new Vector3(0f, 0.5f, 0f), teen.transform.localPosition);
		Assert.Equal(CharacterState.LyingDown, teen.stateController.characterState);
		Assert.True(teen.view.GetComponent<Animator>().IsTriggerSet("PositionSleeping"));
		// While captured, the teen's rigidbody is kinematic; the checks below expect it to be
		// non-kinematic again once the teen is dragged out.
		Assert.True(teen.interactable.interactableRigidbody.isKinematic);
		Assert.True(Playing(p.sceneSound.characterCaptured));

		Collider bedTouch = bed.GetComponentInChildren<CharacterCaptorTouchDetector>().touchCollider;
		// The drag starts on the bed's own touch collider, not on the teen, and ends 250 px to the
		// left and 120 px along screen y from it.
		Vector2 to = ScreenOf(bedTouch) + new Vector2(-250f, 120f);
		Hold(ScreenOf(bedTouch), to);
		// While the pointer is still down, the teen is already back under the first location, Idle
		// and being dragged.
		Assert.Same(room.first.transform, teen.transform.parent);
		Assert.Equal(CharacterState.Idle, teen.stateController.characterState);
		Assert.True(teen.interactable.isDragging);
		Assert.False(teen.interactable.interactableRigidbody.isKinematic);
		Engine.PointerUp(to);
		// After release the teen sits near the drop point, shifted along screen y by 6% of
		// Screen.height, within 40 px; for example, a 720 px screen gives a 43.2 px shift.
		Assert.True(Vector2.Distance(ScreenOf(teen), to + new Vector2(0f, Screen.height * 0.06f)) < 40f);
		// The empty bed's touch collider is switched off once the teen has left it.
		Assert.False(bedTouch.enabled);
		Assert.Empty(errors);
	}

	[Fact]
	public void ItemIsPutInTheHandAndPulledOutByTheArmWhileTheEmptyArmDragsTheCharacter()
	{
		CharacterProperty girl = null;
		WearableProperty flower = null;
		var (p, room) = RoomWith(r => {
			Transform items = Items(r);
			girl = Character("Girl", items, new Vector3(-3f, 0f, 13f), r.first);
			flower = Wearable("Flower", items, new Vector3(0.8f, 1.8f, 10f));
		});
		Animator animator = girl.view.GetComponent<Animator>();
		Transform leftArm = girl.view.Find("LeftArmReceiver");

		// LookRight is set while the flower hovers over the left arm and is cleared once the
		// flower is dropped into the hand.
		Hold(ScreenOf(flower), Over(leftArm));
		Assert.True(animator.GetBool("LookRight"));
		Engine.PointerUp(Over(leftArm));
		Engine.Step();
		Assert.False(animator.GetBool("LookRight"));
		// The dropped flower is parented to the left hand container and recorded as
		// leftHandInteractable.
		Assert.Same(girl.containerHandL, flower.transform.parent);
		Assert.Same(flower, girl.leftHandInteractable);

		Vector2 to = new Vector2(900f, 450f);
		// Pressing touch detector 2, the arm holding the flower, pulls the flower out: the hand is
		// emptied and the flower, not the girl, is dragged.
		Hold(ScreenOf(girl.touchDetectors[2]), to);
		Assert.Null(girl.leftHandInteractable);
		Assert.True(flower.interactable.isDragging);
		Assert.False(girl.interactable.isDragging);
		Engine.PointerUp(to);
		// The flower lands near the release point with the same shift of 6% of screen height, and
		// goes back under the first location's interactables group.
		Assert.True(Vector2.Distance(ScreenOf(flower), to + new Vector2(0f, Screen.height * 0.06f)) < 40f);
		Assert.Same(room.first.interactablesGroup, flower.transform.parent);

		Vector3 before = girl.transform.position;
		// Touch detector 3 is the empty arm, so dragging it moves the girl herself; she must end
		// more than 1 unit from where she stood.
		Hold(ScreenOf(girl.touchDetectors[3]), new Vector2(500f, 300f));
		Assert.True(girl.interactable.isDragging);
		Engine.PointerUp(new Vector2(500f, 300f));
		Assert.True(Vector3.Distance(before, girl.transform.position) > 1f);
		Assert.Empty(errors);
	}

	[Fact]
	public void DockOpensPullsACharacterIntoTheRoomTakesOneBackAndCloses()
	{
		CharacterProperty boy = null, girl = null, paid = null;
		CharacterSelectionButton boyButton = null, girlButton = null, paidButton = null, teenButton = null;
		var (p, room) = RoomWith(r => {
			CharacterSelectionDock d = r.controller.characterSelectionDock;
			Transform garden = Items(r.second);
			boy = BuildCharacter("Boy", garden, new Vector3(-1f, 0f, 12f), r.second, CharacterAge.Teen, CharacterGender.Male);
			girl = BuildCharacter("Girl", garden, new Vector3(1f, 0f, 12f), r.second);
			paid = BuildCharacter("Paid", garden, new Vector3(3f, 0f, 12f), r.second);
			// teenButton belongs to the character already in the room, and paid's button is built
			// with false; both are expected to be hidden once the dock opens.
			teenButton = DockButton(d, r.character);
			boyButton = DockButton(d, boy);
			girlButton = DockButton(d, girl);
			paidButton = DockButton(d, paid, false);
		});
		CharacterSelectionDock dock = room.controller.characterSelectionDock;
		CharacterProperty teen = room.character;

		// Tapping the slider and waiting 0.6 s opens the dock to a local y of 0.83; Assert.Equal
		// with precision 3 compares the two values after rounding both to three decimals.
		Engine.Tap(ScreenOf(dock.slider));
		Engine.Run(0.6f);
		Assert.Equal(0.83f, dock.transform.localPosition.y, 3);
		Assert.True(Playing(p.sceneSound.OpenWindow));
		Assert.False(teenButton.gameObject.activeSelf);
		Assert.False(paidButton.gameObject.activeSelf);
		// With the dock open, each garden character is parked under its button's view and flagged
		// as in the dock, and the back location button is hidden.
		Assert.True(boy.isCharacterInDock && boy.transform.parent == boyButton.view && boyButton.gameObject.activeSelf);
		Assert.True(girl.isCharacterInDock && girl.transform.parent == girlButton.view && girlButton.gameObject.activeSelf);
		Assert.False(p.gameUIManager.backLocationButton.activeSelf);

		Vector2 press = ScreenOf(boyButton.touchDetector);
		// Dragging the boy's button 320 px along screen y pulls the boy out of the dock into the
		// first location and its character list, and hides his button.
		Hold(press, press + new Vector2(0f, 320f));
		Assert.True(boy.interactable.isDragging);
		Assert.True(Playing(p.sceneSound.teenMalePickup));
		Engine.PointerUp(press + new Vector2(0f, 320f));
		Assert.False(boy.isCharacterInDock);
		Assert.Same(room.first.transform, boy.transform.parent);
		Assert.Contains(boy, room.first.locationCharacters);
		Assert.False(boyButton.gameObject.activeSelf);

		// Dropping the room's teen at screen (640, 40) sends it into the dock under its button,
		// shows that button, removes the teen from the location's characters and plays the
		// CloseWindow sound.
		Hold(ScreenOf(teen), new Vector2(640f, 40f));
		Engine.PointerUp(new Vector2(640f, 40f));
		Assert.True(teen.isCharacterInDock);
		Assert.Same(teenButton.view, teen.transform.parent);
		Assert.True(teenButton.gameObject.activeSelf);
		Assert.DoesNotContain(teen, room.first.locationCharacters);
		Assert.True(Playing(p.sceneSound.CloseWindow));

		// A second slider tap closes the dock back to y 0, plays the ParentalGateWrongButton sound
		// and hides the buttons again.
		Engine.Tap(ScreenOf(dock.slider));
		Engine.Run(0.6f);
		Assert.Equal(0f, dock.transform.localPosition.y, 3);
		Assert.True(Playing(p.sceneSound.ParentalGateWrongButton));
		Assert.False(teenButton.gameObject.activeSelf || girlButton.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void DockWithManyCharactersScrollsByArrowAndByDragAndSnapsToASlot()
	{
		// With seven characters the dock shows both arrows, and the first and last buttons start
		// off screen.
		var buttons = new CharacterSelectionButton[7];
		var (p, room) = RoomWith(r => {
			Transform garden = Items(r.second);
			for (int i = 0; i < buttons.Length; i++)
				buttons[i] = DockButton(r.controller.characterSelectionDock, BuildCharacter("Kid" + i, garden, new Vector3(i - 3f, 0f, 12f), r.second));
		});
		CharacterSelectionDock dock = room.controller.characterSelectionDock;
		Engine.Tap(ScreenOf(dock.slider));
		Engine.Run(0.6f);
		Assert.True(dock.leftCharacterArrow.activeSelf && dock.rightCharacterArrow.activeSelf);
		Assert.False(buttons[0].isVisibleOnScreen || buttons[6].isVisibleOnScreen);
		// A button that is off screen also has its touch detector disabled.
		Assert.False(buttons[6].touchDetector.enabled);

		Engine.Tap(ScreenOf(dock.rightCharacterArrow.transform));
		Engine.Run(0.6f);
		// One right-arrow tap scrolls the group to x -0.7. Button 6 comes into view and takes
		// touch, button 1 leaves the view, and the right arrow hides at that end.
		Assert.Equal(-0.7f, dock.charactersGroup.localPosition.x, 3);
		Assert.True(buttons[6].isVisibleOnScreen && buttons[6].touchDetector.enabled);
		Assert.False(buttons[1].isVisibleOnScreen);
		Assert.True(dock.leftCharacterArrow.activeSelf);
		Assert.False(dock.rightCharacterArrow.activeSelf);

		Vector2 from = ScreenOf(buttons[3].touchDetector);
		// A 330 px drag in 15 steps from button 3, then 0.6 s to settle, snaps the group to x 0.7.
		// That is a move of 1.4 units from -0.7, which brings button 0 into view and hides the
		// left arrow at that end.
		Engine.Drag(from, from + new Vector2(330f, 0f), 15);
		Engine.Run(0.6f);
		Assert.Equal(0.7f, dock.charactersGroup.localPosition.x, 3);
		Assert.True(buttons[0].isVisibleOnScreen);
		Assert.False(buttons[5].isVisibleOnScreen || buttons[6].isVisibleOnScreen);
		Assert.False(dock.leftCharacterArrow.activeSelf);
		Assert.True(dock.rightCharacterArrow.activeSelf);
		Assert.Empty(errors);
	}
}
