// Robot toy, gachapon, conveyor food, school bus, kitchen, tool room, class board.
using System;
using UnityEngine;
using Xunit;
using Example;
using static Example.SceneBuilder;
using static MinigameScenes;
using static TestScenes;

public class MinigameTests : GameTest
{
	[Fact]
	public void RobotWakesWandersTurnsAtItsWallsAndSleepsOnSecondTap()
	{
		// Each test starts from PlayingRoom's persistent objects and room, then builds its own
		// minigame in Engine.Build.
		var (p, room) = PlayingRoom();
		AI_Robot robot = null;
		Engine.Build(() => robot = Robot(Items(room), new Vector3(5f, -1f, 10f), 1.5f));
		Engine.Step();
		// The seed is set after the first step, so the robot's wander path repeats from run to
		// run.
		UnityEngine.Random.InitState(7);

		Engine.Tap(robot.gameObject);
		// farthest is the largest distance from the pen centre, and outside is the largest |x| or
		// |z|; the walls sit at 1.5, so outside must stay below 1.5 over 400 steps of 0.1 s (40 s
		// in all).
		float farthest = 0f, outside = 0f;
		for (int i = 0; i < 400; i++) {
			Engine.Run(0.1f);
			Vector3 at = robot.transform.localPosition;
			farthest = Mathf.Max(farthest, at.magnitude);
			outside = Mathf.Max(outside, Mathf.Max(Mathf.Abs(at.x), Mathf.Abs(at.z)));
		}
		Assert.True(farthest > 0.9f, "the robot does not wander");
		Assert.True(outside < 1.5f, "the robot went through a boundary: " + outside);

		// After the second tap the robot gets 3 s to settle, must not move at all over the next 5
		// s, and must end with its eyes at local z = -0.225.
		Engine.Tap(robot.gameObject);
		Engine.Run(3f);
		Vector3 asleep = robot.transform.position;
		Engine.Run(5f);
		Assert.Equal(asleep, robot.transform.position);
		Assert.Equal(-0.225f, robot.RobotEyes.localPosition.z, 3);
		Assert.Empty(errors);
	}

	[Fact]
	public void GachaponCraneDropsAPlushAndAPlushDroppedOnTheMachineGoesBackIn()
	{
		var (p, room) = PlayingRoom();
		GachaponController machine = null;
		// Two plushes; room.first is the location passed to them, whose interactables group
		// receives a dropped plush.
		Engine.Build(() => machine = Gachapon(Items(room), new Vector3(4f, 4f, 10f), room.first, 2));
		Engine.Step();
		Interactable plush = machine.plushInteractableGroup.GetChild(0).GetComponent<Interactable>();
		Transform view = plush.GetComponent<GachaponPlush>().plushView;
		// Plush interactables start inactive inside the machine until the crane drops one.
		Assert.False(plush.gameObject.activeSelf);

		Engine.Tap(machine.gameObject);
		Engine.Run(6f);
		// After a 6 s crane cycle the plush is active, has been reparented to the location's
		// interactables group, and its view has been shrunk to zero.
		Assert.True(plush.gameObject.activeInHierarchy);
		Assert.Same(room.first.interactablesGroup, plush.transform.parent);
		Assert.Equal(Vector3.zero, view.localScale);

		Engine.Tap(machine.gameObject);   // locked until the plush is taken
		Engine.Run(6f);
		// The second tap drops nothing, so one plush is still in the machine.
		Assert.Equal(1, machine.plushInteractableGroup.childCount);

		// Dropping the plush over the machine undoes the drop: the plush is deactivated and
		// reparented, and its view goes back under plushViewGroup at full scale.
		Drop(plush, Over(machine));
		Assert.False(plush.gameObject.activeSelf);
		Assert.Same(machine.plushInteractableGroup, plush.transform.parent);
		Assert.Same(machine.plushViewGroup, view.parent);
		Assert.Equal(Vector3.one, view.localScale);
		Assert.Empty(errors);
	}

	[Fact]
	public void TrashedConveyorFoodGoesBackToTheConveyorStock()
	{
		var (p, room) = PlayingRoom();
		ConveyorFood food = null;
		Engine.Build(() => {
			ConveyorController conveyor = SceneBuilder.Add<ConveyorController>(SceneBuilder.Obj("Conveyor", Items(room), new Vector3(-3f, 3f, 12f)));
			conveyor.foodStock = SceneBuilder.Obj("FoodStock", conveyor.transform).transform;
			// The food is disposable, which lets the trash bin accept it.
			food = SceneBuilder.Add<ConveyorFood>(Item("Sushi", Items(room), new Vector3(2f, 3f, 10f), disposable: true).gameObject, f => f.conveyorController = conveyor);
		});
		Engine.Step();

		// Trashed food is not destroyed: it is deactivated and parked under foodStock at local
		// zero.
		Drop(food, Over(room.trashBin));
		Assert.False(food.gameObject.activeSelf);
		Assert.Same(food.conveyorController.foodStock, food.transform.parent);
		Assert.Equal(Vector3.zero, food.transform.localPosition);
		Assert.Empty(errors);
	}

	[Fact]
	public void SchoolBusDrivesAroundComesWhenCalledTakesACharacterAndLeaves()
	{
		var (p, room) = PlayingRoom();
		SchoolBus bus = null;
		CharacterSelectionButton button = null;
		Engine.Build(() => { bus = Bus(new Vector3(40f, 0f, 0f)); button = DockButton(room.controller.characterSelectionDock, room.character); });
		Engine.Run(1f);
		// After 1 s the bus is still 40 units (within 0.1) from the origin but has moved to z <
		// -10, so it moves while keeping its distance from the origin.
		Assert.InRange(bus.transform.position.magnitude, 39.9f, 40.1f);
		Assert.True(bus.transform.position.z < -10f, "the bus does not drive around");

		bus.CallSchoolBus();   // the bus stop's location event
		Engine.Run(6f);
		// Six seconds after the call the bus must be within 0.2 of the stop, with its door moved
		// from x = -1.473 to -1.75 and the brake clip playing.
		Assert.True(Vector3.Distance(bus.transform.position, new Vector3(-11.33f, 0f, -38f)) < 0.2f, "not at the stop: " + bus.transform.position);
		Assert.Equal(-1.75f, bus.BusDoor.localPosition.x, 2);
		Assert.True(Playing(bus.busBrakeClip));

		// The camera and the character are moved to the stop, so the drop lands on the bus.
		p.cameraPivot.position = new Vector3(-11.33f, -1.5f, -50f);   // the bus stop's view
		room.character.transform.position = new Vector3(-13f, -0.8f, -42f);
		Drop(room.character, Over(bus), 0.5f, 1.5f);
		// The taken character goes into its selection button's view, and the button is hidden.
		Assert.Same(button.view, room.character.transform.parent);
		Assert.False(button.gameObject.activeSelf);
		Assert.True(Playing(bus.busDriveAwayClip));
		Engine.Run(1f);
		Assert.True(bus.transform.position.x < -20f, "the bus does not leave: " + bus.transform.position);

		// After LeaveSchoolBus the bus keeps the same distance from the origin (to one decimal)
		// yet moves more than 10 units in a second, so it is circling again.
		bus.LeaveSchoolBus();   // leaving the bus stop
		Engine.Run(3f);
		Vector3 before = bus.transform.position;
		Engine.Run(1f);
		Assert.Equal(before.magnitude, bus.transform.position.magnitude, 1);
		Assert.True(Vector3.Distance(before, bus.transform.position) > 10f, "the bus does not drive around again");
		Assert.Empty(errors);
	}

	[Fact]
	public void OilBottlePoursAndSaltShakerShakesWhileHeld()
	{
		var (p, room) = PlayingRoom();
		OilVinegarTouchEvent oil = null;
		SaltPepperTouchEvent salt = null;
		Engine.Build(() => { oil = Bottle(Items(room), new Vector3(-3f, 3f, 10f)); salt = Shaker(Items(room), new Vector3(3f, 3f, 10f)); });
		Engine.Step();
		Assert.False(oil.particles.activeSelf);

		// The pointer targets a point one unit below the bottle.
		Vector2 at = Over(oil.transform.position + Vector3.down);
		Hold(ScreenOf(oil), at, 0.3f);
		// While held, the vessel tilts to 45 degrees about z and the particles are on; after
		// release it settles at 30 degrees about y and the particles go off.
		Assert.Equal(45f, oil.vesselView.localEulerAngles.z, 1);
		Assert.True(oil.particles.activeSelf);
		Engine.PointerUp(at);
		Engine.Run(0.3f);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 30f, 0f), oil.vesselView.localRotation) < 0.1f);
		Assert.False(oil.particles.activeSelf);

		at = Over(salt.transform.position + Vector3.down);
		Hold(ScreenOf(salt), at, 0.2f);
		// bounces counts upward crossings of y = 0.6: a frame counts only when the frame before
		// was at or below 0.6, so three crossings in 100 frames show that the shaking keeps going
		// while held.
		int bounces = 0;
		bool up = false;
		for (int i = 0; i < 100; i++) {
			Engine.Step();
			if (!up && salt.vesselView.localPosition.y > 0.6f) bounces++;
			up = salt.vesselView.localPosition.y > 0.6f;
		}
		Assert.True(bounces >= 3, "the shaker stops shaking: " + bounces);
		Assert.True(salt.particles.isPlaying);
		Engine.PointerUp(at);
		Engine.Run(0.3f);
		// On release the vessel returns to local zero and the particle object is deactivated.
		Assert.Equal(Vector3.zero, salt.vesselView.localPosition);
		Assert.False(salt.particles.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void SqueezerRunsWhenACupIsHeldUnderIt()
	{
		var (p, room) = PlayingRoom();
		SqueezerDispenser squeezer = null;
		DrinkableProperty cup = null;
		Engine.Build(() => { squeezer = Squeezer(Items(room), new Vector3(-3f, 3f, 10f)); cup = Cup(Items(room), new Vector3(-3f, -1.5f, 10f)); });
		Engine.Step();

		Vector2 at = Over(squeezer);
		// Holding the cup under the squeezer for 0.6 s fills it to 100, changes the view's scale,
		// and starts the clip and the particles; 1.2 s later both have stopped.
		Hold(ScreenOf(cup), at, 0.6f);
		Assert.Equal(100f, cup.drinkAmount);
		Assert.NotEqual(Vector3.one, squeezer.squeezerView.localScale);
		Assert.True(Playing(squeezer.juiceMachineClip));
		Assert.True(squeezer.juiceParticles.isPlaying);
		Engine.Run(1.2f);
		Assert.False(Playing(squeezer.juiceMachineClip));
		Assert.False(squeezer.juiceParticles.isPlaying);

		// started again within a second: the earlier run stops, the later one runs its full second
		IDrinkDispenserEvent dispense = squeezer;
		// Trace: start at t = 0, restart at 0.5 s; at 1.2 s (0.7 s after the restart) the effects
		// still run and the clip has one play; by 1.7 s the clip has stopped.
		dispense.OnDispenseStarted();
		Engine.Run(0.5f);
		dispense.OnDispenseStarted();
		Engine.Run(0.7f);
		Assert.Equal(1, Plays(squeezer.juiceMachineClip));
		Assert.True(squeezer.juiceParticles.isPlaying);
		Engine.Run(0.5f);
		Assert.False(Playing(squeezer.juiceMachineClip));
		// This releases the pointer still held since the earlier Hold.
		Engine.PointerUp(at);
		Assert.Empty(errors);
	}

	[Fact]
	public void ToolHeldOnAPlankMakesAWoodenToy()
	{
		var (p, room) = PlayingRoom();
		BoardToolReceiver board = null;
		Interactable saw = null;
		Engine.Build(() => {
			// A pool of two toys; the plank sits at (-3, 3, 10).
			board = Plank("Plank", Items(room), new Vector3(-3f, 3f, 10f), ToyPool(Items(room), 2));
			saw = Item("Saw", Items(room), new Vector3(-3f, -1.5f, 10f), InteractableType.WoodTool);
		});
		Engine.Step();
		Interactable toy = board.woodToyPool.GetChild(0).GetComponent<Interactable>();
		Assert.False(toy.gameObject.activeSelf);

		Drop(saw, Over(board), 1.5f, 0.3f);
		// The saw turns the first pool toy active, moves it into the location's interactables
		// group at the plank's own position, hides the plank and plays the reward clip.
		Assert.True(toy.gameObject.activeSelf);
		Assert.Same(room.first.interactablesGroup, toy.transform.parent);
		Assert.Equal(new Vector3(-3f, 3f, 10f), toy.transform.position);
		Assert.False(board.transform.parent.gameObject.activeSelf);
		Assert.True(Playing(board.woodenToyRewardClip));
		Assert.Empty(errors);
	}

	[Fact]
	public void ToolOnAPlankInAStorageSwapsThePlankForTheToy()
	{
		var (p, room) = PlayingRoom();
		ReceiverStorage bench = null;
		BoardToolReceiver board = null;
		Interactable saw = null;
		Engine.Build(() => {
			bench = Storage("Workbench", Items(room), new Vector3(-3f, 3f, 10.7f), StorableType.WoodPlank);
			board = Plank("Plank", Items(room), new Vector3(-3f, 3f, 10f), ToyPool(Items(room), 1));
			// The plank is stored on the workbench from the start, which the assertion after the
			// first step confirms.
			bench.interactablesStoredOnStart = new[] { board.GetComponentInParent<StorableProperty>() };
			saw = Item("Saw", Items(room), new Vector3(-3f, -1.5f, 10f), InteractableType.WoodTool);
		});
		Engine.Step();
		Interactable plank = board.transform.parent.GetComponent<Interactable>();
		Interactable toy = board.woodToyPool.GetChild(0).GetComponent<Interactable>();
		Assert.Same(bench, plank.storable.receiverStorage);

		// In storage the tool swaps items: the toy takes the plank's place in the bench, the count
		// stays at one, and the plank is deactivated.
		Drop(saw, Over(board), 1.5f, 0.3f);
		Assert.Same(bench, toy.storable.receiverStorage);
		Assert.Equal(1, bench.numInteractablesStored);
		Assert.False(plank.gameObject.activeSelf);
		Assert.True(Playing(board.woodenToyRewardClip));
		Assert.Empty(errors);
	}

	[Fact]
	public void WoodBoxStacksPlanksAndGivesThemBack()
	{
		var (p, room) = PlayingRoom();
		WoodBox box = null;
		var planks = new BoardToolReceiver[2];
		Engine.Build(() => {
			box = PlankBox(Items(room), new Vector3(3f, 3f, 10.7f));
			Transform pool = ToyPool(Items(room), 1);
			for (int i = 0; i < 2; i++) planks[i] = Plank("Plank" + i, Items(room), new Vector3(2f * i - 3f, -1.5f, 10f), pool);
		});
		Engine.Step();

		foreach (BoardToolReceiver plank in planks) {
			// Each stored plank hides both its receiver object and the plank's View child.
			Drop(plank, Over(box));
			Assert.False(plank.gameObject.activeSelf);
			Assert.False(plank.transform.parent.Find("View").gameObject.activeSelf);
		}
		Assert.Equal(2, box.GetComponent<ReceiverStorage>().numInteractablesStored);
		Assert.True(box.plankView.activeSelf);

		for (int i = 0; i < 2; i++) {
			// Planks come back by being dragged to their start positions; the stack stays visible
			// after the first (i == 0, one plank still stored) and is hidden after the second.
			Drop(planks[i], Over(new Vector3(2f * i - 3f, -1.5f, 10f)));
			Assert.True(planks[i].gameObject.activeSelf);
			Assert.True(planks[i].transform.parent.Find("View").gameObject.activeSelf);
			Assert.Equal(i == 0, box.plankView.activeSelf);
		}
		Assert.Empty(errors);
	}

	[Fact]
	public void PaintBrushOnTheCanvasCapturesTheColumnModel()
	{
		var (p, room) = PlayingRoom();
		CapturePainting painting = null;
		Interactable brush = null;
		Engine.Build(() => {
			painting = Painting(Items(room), new Vector3(3f, 3f, 10f));
			brush = Item("Brush", Items(room), new Vector3(3f, -1.5f, 10f), InteractableType.PaintBrush);
		});
		Engine.Step();

		Drop(brush, Over(painting), 1.5f);
		// The brush captures into a 200-pixel-wide Texture2D on the painting's material, and the
		// camera's target texture is cleared afterwards.
		Texture2D shot = Assert.IsType<Texture2D>(painting.renterer.sharedMaterial.mainTexture);
		Assert.Equal(200, shot.width);
		Assert.Null(painting.artCamera.targetTexture);
		Assert.Empty(errors);
	}

	[Fact]
	public void ColumnTakesAnObjectOrACharacterNotBoth()
	{
		var (p, room) = PlayingRoom();
		(ColumnStorageEvents storage, ColumnCharacterCaptorEvents captor) column = default;
		Interactable vase = null;
		Engine.Build(() => {
			column = Column(Items(room), new Vector3(-2f, 2.5f, 10.7f));
			vase = Item("Vase", Items(room), new Vector3(1f, 3.5f, 10f));
			Storable(vase, StorableType.Both);
		});
		Engine.Step();
		// Both colliders are fetched once, before the drops that toggle them.
		Collider storageCollider = column.captor.storageCollider, captorCollider = column.storage.characterCaptorCollider;

		// Storing the vase moves the camera to artCameraPosition and disables the captor's
		// collider.
		Drop(vase, Over(column.storage));
		Assert.True(vase.storable.isStored);
		Assert.Equal(column.storage.artCameraPosition, column.storage.artCamera.localPosition);
		Assert.False(captorCollider.enabled);

		// Dragging the vase back out unstores it and enables the captor's collider again.
		Drop(vase, Over(new Vector3(1f, 3.5f, 10f)));
		Assert.False(vase.storable.isStored);
		Assert.True(captorCollider.enabled);

		// The captured teen is parented to the captor, the camera moves to the teen position, and
		// the storage collider is disabled.
		Drop(room.character, Over(column.captor));
		Assert.Same(column.captor.transform, room.character.transform.parent);
		Assert.Equal(column.captor.artCameraPositionTeen, column.captor.artCamera.localPosition);
		Assert.False(storageCollider.enabled);
		Assert.Empty(errors);
	}

	[Fact]
	public void ChalkDrawsTheNextPictureAndTheEraserClearsTheBoard()
	{
		var (p, room) = PlayingRoom();
		ClassBoardReceiver board = null;
		Interactable chalk = null, eraser = null;
		Engine.Build(() => {
			board = ClassBoard(Items(room), new Vector3(0f, 3.5f, 10.7f));
			chalk = Item("Chalk", Items(room), new Vector3(-3f, -1.5f, 10f), InteractableType.ClassBoardChalk);
			eraser = Item("Eraser", Items(room), new Vector3(3f, -1.5f, 10f), InteractableType.ClassBoardEraser);
		});
		Engine.Step();
		// shown returns the index of the first active board, or -1 when none is active.
		Func<int> shown = () => Array.FindIndex(board.boards, b => b.activeSelf);
		int first = shown();
		Assert.InRange(first, 1, 2);

		Drop(chalk, Over(board), 1f, 0.1f);
		// The chalk alternates between boards 1 and 2: first % 2 + 1 maps 1 to 2 and 2 to 1; the
		// success sound must also play.
		Assert.Equal(first % 2 + 1, shown());
		Assert.True(Playing(SceneSound.instance.OnSuccess));

		// The eraser shows board 0, and it must be the only active board.
		Drop(eraser, Over(board), 1f);
		Assert.Equal(0, shown());
		Assert.Single(board.boards, b => b.activeSelf);
		Assert.Empty(errors);
	}
}
