// Items dragged onto receivers.
using UnityEngine;
using Xunit;
using Example;
using static Example.SceneBuilder;
using static ItemScenes;
using static TestScenes;

/// <summary>
/// Each test drags items with Hold, Drop, Move and the pointer calls, then checks parents, active
/// flags, counts and clip plays.
/// </summary>
public class ItemTests : GameTest
{
	[Fact]
	public void DraggedItemIsThrownInTheTrashBinAndTheLidCloses()
	{
		var (p, room) = PlayingRoom();
		Transform lid = room.trashBin.binCover;

		Vector2 to = ScreenOf(room.trashBin);
		Hold(ScreenOf(room.paper), to);
		// Holding the paper over the bin opens the lid to within 1 degree of its open rotation.
		Assert.True(Quaternion.Angle(lid.localRotation, Quaternion.Euler(room.trashBin.binCoverRotationOpened)) < 1f);

		Engine.PointerUp(to);
		Engine.Run(1.5f);
		// Released, the paper is gone within 1.5 s, the lid has closed again, and the ball in the
		// room is left as it was.
		Assert.False(room.paper.gameObject.activeSelf);
		Assert.True(Quaternion.Angle(lid.localRotation, Quaternion.identity) < 1f);
		Assert.True(room.ball.gameObject.activeInHierarchy);
		Assert.Empty(errors);
	}

	[Fact]
	public void HeldItemSoundsSparklesWigglesAndJumpsBackToItsPlace()
	{
		var (p, room) = PlayingRoom();
		Interactable toy = null;
		AudioClip squeak = new AudioClip("squeak", 0.2f);
		ParticleSystem sparkles = null;
		Transform wiggle = null, bob = null;
		Engine.Build(() => {
			toy = Item("Toy", Items(room), new Vector3(-1f, 3.5f, 10f));
			wiggle = Child(toy, "Wiggle");
			bob = Child(toy, "Bob");
			sparkles = Add<ParticleSystem>(Child(toy, "Sparkles"));
			// The squeak loops, so Plays must give 1 while the toy is held and 0 once it is
			// dropped.
			Add<PlaySoundOnTouchEvent>(toy, s => { s.clip = squeak; s.playInLoop = true; });
			Add<ShowParticlesOnTouchEvent>(toy, s => s.particles = sparkles);
			Add<RotateOnTouchEvents>(toy, r => { r.target = wiggle; r.endRotation = new Vector3(0f, 0f, 30f); });
			Add<MoveOnTouchEvents>(toy, m => { m.target = bob; m.endPosition = new Vector3(0f, 0.3f, 0f); });
			Add<BackToPositionAndRotationOnDropTouchEvent>(toy);
		});
		Engine.Step();
		Vector3 start = toy.transform.position;
		Assert.False(sparkles.isPlaying);

		// Held at (500, 300) the toy has moved more than a unit, and the wiggle and bob have moved
		// toward their targets.
		Hold(ScreenOf(toy), new Vector2(500f, 300f));
		Assert.True(Vector3.Distance(start, toy.transform.position) > 1f);
		Assert.Equal(1, Plays(squeak));
		Assert.True(sparkles.isPlaying);
		Assert.True(Quaternion.Angle(wiggle.localRotation, Quaternion.identity) > 5f);
		Assert.True(bob.localPosition.y > 0.05f);

		// On release the sound, sparkles, wiggle and bob are reset at once, while the toy stays
		// busy as it flies back.
		Engine.PointerUp(new Vector2(500f, 300f));
		Assert.Equal(0, Plays(squeak));
		Assert.False(sparkles.isPlaying);
		Assert.Equal(Quaternion.identity, wiggle.localRotation);
		Assert.Equal(Vector3.zero, bob.localPosition);
		Assert.True(toy.isBusy);
		// 0.7 s later the toy is at its start and free again.
		Engine.Run(0.7f);
		Assert.True(Vector3.Distance(start, toy.transform.position) < 0.01f);
		Assert.False(toy.isBusy);
		Assert.Empty(errors);
	}

	[Fact]
	public void TouchSoundThatEndedWhileHeldDoesNotCutTheDropClip()
	{
		var (p, room) = PlayingRoom();
		Interactable toy = null;
		AudioClip squeak = new AudioClip("squeak", 0.1f);
		Engine.Build(() => {
			toy = Item("Toy", Items(room), new Vector3(-1f, 3.5f, 10f));
			Add<PlaySoundOnTouchEvent>(toy, s => s.clip = squeak);
		});
		Engine.Step();

		Hold(ScreenOf(toy), new Vector2(500f, 300f), 0.1f);   // the squeak ends while the toy is held
		Assert.False(Playing(squeak));
		Engine.PointerUp(new Vector2(500f, 300f));
		// The drop clip must play even though the squeak has already ended.
		Assert.True(Playing(p.sceneSound.OnDrop));
		Assert.Empty(errors);
	}

	[Fact]
	public void PickedUpCharacterLosesItsShadowUntilItStandsOnTheFloorAgain()
	{
		var (p, room) = PlayingRoom();
		CharacterProperty kid = null;
		GameObject shadow = null;
		Engine.Build(() => {
			kid = Character(room, new Vector3(-2f, 0f, 11f));
			shadow = SceneBuilder.Obj("Shadow", kid.transform);
			Add<CharacterShadowController>(kid, s => s.shadowTransform = shadow);
			// The floor is a 10 x 0.6 x 40 box 1 unit below the kid.
			SceneBuilder.Box(SceneBuilder.Obj("Floor", Items(room), new Vector3(-2f, -1f, 11f), 14), new Vector3(10f, 0.6f, 40f));
		});
		Engine.Step(2);

		// The target is 60 pixels right of the kid and 60 pixels down in screen space.
		Vector2 to = ScreenOf(kid) + new Vector2(60f, -60f);
		Hold(ScreenOf(kid), to);
		// Lifted, the kid has no shadow; 0.3 s after release it stands below y 0.46 with its
		// shadow back at scale one.
		Assert.False(shadow.activeSelf);
		Engine.PointerUp(to);
		Engine.Run(0.3f);
		Assert.True(kid.transform.position.y < 0.46f);
		Assert.True(shadow.activeSelf);
		Assert.Equal(Vector3.one, shadow.transform.localScale);
		Assert.Empty(errors);
	}

	[Fact]
	public void TrashedItemRespawnsAtItsPlaceAndAPooledOneGoesToItsPool()
	{
		var (p, room) = PlayingRoom();
		Interactable can = null, cup = null;
		Transform pool = null;
		Engine.Build(() => {
			can = Item("Can", Items(room), new Vector3(-1f, 3.5f, 10f), disposable: true);
			Add<RespawnAfterDisposed>(can);
			pool = SceneBuilder.Obj("Pool", Items(room), new Vector3(0f, -5f, 10f)).transform;
			cup = Item("PaperCup", Items(room), new Vector3(1f, 3.5f, 10f), disposable: true);
			Add<SetParentOnDisposeEvent>(cup, s => s.parent = pool);
		});
		Engine.Step();
		Vector3 start = can.transform.position;

		// The respawning can stays active and comes back to its start, full size, not busy and not
		// kinematic.
		Drop(can, Over(room.trashBin));
		Assert.True(can.gameObject.activeSelf);
		Assert.True(Vector3.Distance(start, can.transform.position) < 0.01f);
		Assert.Equal(Vector3.one, can.view.transform.localScale);
		Assert.False(can.isBusy);
		Assert.False(can.interactableRigidbody.isKinematic);

		// The cup without respawn goes off into the pool at its origin.
		Drop(cup, Over(room.trashBin));
		Assert.False(cup.gameObject.activeSelf);
		Assert.Same(pool, cup.transform.parent);
		Assert.Equal(Vector3.zero, cup.transform.localPosition);
		Assert.Empty(errors);
	}

	[Fact]
	public void ItemDroppedByARoomChangeMidDragLeavesTheBinFreeForTheNextItem()
	{
		var (p, room) = PlayingRoom();
		Interactable can = null;
		Engine.Build(() => can = Item("Can", Items(room), new Vector3(-1f, 3.5f, 10f), disposable: true));
		Engine.Step();

		Vector2 bin = Over(room.trashBin);
		Hold(ScreenOf(room.paper), bin);
		// Turning drag off before the next move ends the paper's drag early; the paper still ends
		// in the bin.
		p.gameDelegate.allowDrag = false;
		Engine.PointerMove(bin + Vector2.one);
		Engine.PointerUp(bin);
		p.gameDelegate.allowDrag = true;
		Assert.False(room.paper.gameObject.activeSelf);

		// The next item is still taken by the bin.
		Drop(can, bin);
		Assert.False(can.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void ToiletPaperFlushedGoesBackOnItsDispenserAndIsPulledOutAgain()
	{
		var (p, room) = PlayingRoom();
		Interactable roll = null;
		ToiletPaperDispenser dispenser = null;
		ToiletDisposableReceiver toilet = null;
		Engine.Build(() => {
			roll = Item("Roll", Items(room), new Vector3(-1f, 3.5f, 10f), InteractableType.ToiletPaper, true);
			GameObject d = SceneBuilder.Obj("Dispenser", Items(room), new Vector3(-3f, 3.5f, 10f));
			SceneBuilder.Box(d, Vector3.one * 0.5f);
			dispenser = SceneBuilder.Add<ToiletPaperDispenser>(d, t => {
				t.paperGroup = SceneBuilder.Obj("PaperGroup", d.transform).transform;
				t.paperRollView = SceneBuilder.Obj("RollView", d.transform).gameObject;
			});
			// The roll view starts hidden, so a view that shows later is the returned roll.
			dispenser.paperRollView.SetActive(false);
			toilet = Receiver<ToiletDisposableReceiver>("Toilet", Items(room), new Vector3(1.5f, 3.5f, 10f), 1f, r => r.paperDispenser = dispenser);
		});
		Engine.Step();

		// Flushed, the roll is switched off, kept in the dispenser's paper group, and the roll
		// view appears.
		Drop(roll, Over(toilet));
		Assert.False(roll.gameObject.activeSelf);
		Assert.Same(dispenser.paperGroup, roll.transform.parent);
		Assert.True(dispenser.paperRollView.activeSelf);

		// Holding the dispenser pulls the roll out, dragging and back in the items group, and
		// hides the roll view.
		Hold(ScreenOf(dispenser), new Vector2(600f, 200f));
		Assert.True(roll.gameObject.activeSelf);
		Assert.True(roll.isDragging);
		Assert.Same(Items(room), roll.transform.parent);
		Assert.False(dispenser.paperRollView.activeSelf);
		Engine.PointerUp(new Vector2(600f, 200f));
		Assert.Empty(errors);
	}

	[Fact]
	public void ItemGoesInAFreeSlotOfTheStorageAndComesOutWhenDragged()
	{
		var (p, room) = PlayingRoom();
		ReceiverStorage box = null;
		Interactable car = null, ball = null;
		GameObject stored = null, loose = null;
		Engine.Build(() => {
			// One Small group, no touch detector; Storage makes slots at local x 0.5 * i - 0.25,
			// that is -0.25 and 0.25, both at z -0.4.
			box = Storage(room, new Vector3(1.5f, 3.5f, 10f), false, StorableSize.Small);
			// The car sits at 1.5 - 0.25 = 1.25 and 10 - 0.4 = 9.6, Slot0's offset from the box.
			car = Item("Car", Items(room), new Vector3(1.25f, 3.5f, 9.6f));
			box.interactablesStoredOnStart = new[] { Storable(car, size: StorableSize.Small) };
			ball = Item("ToyBall", Items(room), new Vector3(-1f, 3.5f, 10f));
			Storable(ball, size: StorableSize.Small);
			stored = Child(ball, "Stored").gameObject;
			loose = Child(ball, "Loose").gameObject;
			Add<SwitchViewOnStorableEvent>(ball, v => { v.viewOnStored = stored; v.viewOnReleased = loose; });
		});
		Engine.Step();
		Assert.Same(box.transform.Find("SmallGroup/Slot0"), car.transform.parent);

		// Slot0 holds the car, so the ball goes to Slot1, centred; the count is 2 and the stored
		// view shows.
		Drop(ball, Over(box));
		Assert.Same(box.transform.Find("SmallGroup/Slot1"), ball.transform.parent);
		Assert.True(ball.storable.isStored);
		Assert.Equal(2, box.numInteractablesStored);
		Assert.True(ball.transform.localPosition.magnitude < 0.01f);
		Assert.True(stored.activeSelf && !loose.activeSelf);

		// Dragged out, the ball is parented to the first location, not to the items group, and the
		// count drops to 1.
		Hold(ScreenOf(ball), new Vector2(300f, 300f));
		Assert.True(ball.isDragging);
		Assert.False(ball.storable.isStored);
		Assert.Same(room.first.transform, ball.transform.parent);
		Assert.Equal(1, box.numInteractablesStored);
		Assert.True(loose.activeSelf && !stored.activeSelf);
		Engine.PointerUp(new Vector2(300f, 300f));
		Assert.Empty(errors);
	}

	[Fact]
	public void StorageTakesOneSizeAtATimeAndKeepsOutItemsExclusiveToAnotherType()
	{
		var (p, room) = PlayingRoom();
		ReceiverStorage box = null;
		Interactable book = null, chisel = null, hammer = null;
		Engine.Build(() => {
			// The car fills a Small slot on start, so the box already holds a Small item.
			box = Storage(room, new Vector3(1.5f, 3.5f, 10f), false, StorableSize.Small, StorableSize.Medium);
			Interactable car = Item("Car", Items(room), new Vector3(1.25f, 3.5f, 9.6f));
			box.interactablesStoredOnStart = new[] { Storable(car, size: StorableSize.Small) };
			Storable(book = Item("Book", Items(room), new Vector3(-1f, 3.5f, 10f)), size: StorableSize.Medium);
			// The chisel differs from the hammer only in the last argument, and the box refuses
			// the chisel and takes the hammer.
			Storable(chisel = Item("Chisel", Items(room), new Vector3(0f, 3.5f, 10f)), StorableType.WoodTool, StorableSize.Small, true);
			Storable(hammer = Item("Hammer", Items(room), new Vector3(-2f, 3.5f, 10f)), StorableType.WoodTool, StorableSize.Small);
		});
		Engine.Step();

		// The Medium book is refused while the box holds the Small car and goes back to the items
		// group.
		Drop(book, Over(box));
		Assert.False(book.storable.isStored);
		Drop(chisel, Over(box));
		Assert.False(chisel.storable.isStored);
		Drop(hammer, Over(box));
		Assert.True(hammer.storable.isStored);
		Assert.Same(box.transform.Find("SmallGroup/Slot1"), hammer.transform.parent);
		Assert.Same(Items(room), book.transform.parent);
		Assert.Empty(errors);
	}

	[Fact]
	public void StorageWithSeveralSizeGroupsGivesBackAnItemOfALaterGroup()
	{
		var (p, room) = PlayingRoom();
		ReceiverStorage box = null;
		Interactable lamp = null;
		Engine.Build(() => {
			// Two groups and a touch detector; the lamp is stored on start in the second, Medium
			// group.
			box = Storage(room, new Vector3(1.5f, 3.5f, 10f), true, StorableSize.Small, StorableSize.Medium);
			lamp = Item("Lamp", Items(room), new Vector3(1.25f, 3.5f, 9.6f));
			box.interactablesStoredOnStart = new[] { Storable(lamp, size: StorableSize.Medium) };
		});
		Engine.Step();
		Assert.True(lamp.storable.isStored);
		// A stored item's own touch detector is off, so a touch on the box has to go through the
		// box's detector.
		Assert.False(lamp.touchDetector.activeSelf);

		// Holding the box's detector still finds the lamp in the later group and takes it out,
		// turning its detector back on.
		Hold(ScreenOf(box.touchDetector), new Vector2(300f, 300f));
		Assert.True(lamp.isDragging);
		Assert.False(lamp.storable.isStored);
		Assert.True(lamp.touchDetector.activeSelf);
		Engine.PointerUp(new Vector2(300f, 300f));
		Assert.Empty(errors);
	}

	[Fact]
	public void FoodHeldAtTheMouthOpensItAndIsEatenWhenDropped()
	{
		var (p, room) = PlayingRoom();
		CharacterProperty kid = null;
		Interactable cookie = null;
		Engine.Build(() => {
			kid = Character(room, new Vector3(-2f, 0f, 11f));
			cookie = Item("Cookie", Items(room), new Vector3(-1f, 3.5f, 10f), disposable: true);
			Add<EdibleProperty>(cookie, e => e.supportedAges = new[] { CharacterAge.Teen });
		});
		Engine.Step(2);

		// The point over the face receiver, where Character puts the mouth.
		Vector2 mouth = Over(PartOf(kid, CharacterBodyPart.Face));
		Hold(ScreenOf(cookie), mouth);
		// Held at the face, the cookie makes the kid open its mouth.
		Assert.True(kid.stateController.isOpeningMouth);
		Assert.True(kid.containerMouth.gameObject.activeSelf);
		Engine.PointerUp(mouth);
		// Dropped, the eating sound plays once and the cookie shrinks; 0.5 s later it is gone.
		Engine.Run(0.2f);
		Assert.Equal(1, Plays(p.sceneSound.characterEating));
		Assert.True(cookie.view.transform.localScale.x < 0.9f);
		Engine.Run(0.5f);
		Assert.False(cookie.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void CupEmptiedByACharacterIsRefilledAtTheTapAndShowsItsFullViewAgain()
	{
		var (p, room) = PlayingRoom();
		CharacterProperty kid = null;
		DrinkableProperty cup = null;
		StaticDrinkDispenser tap = null;
		Engine.Build(() => {
			kid = Character(room, new Vector3(-2f, 0f, 11f));
			cup = Cup(room, new Vector3(-1f, 3.5f, 10f), 100f);
			tap = Receiver<StaticDrinkDispenser>("Tap", Items(room), new Vector3(1.5f, 3.5f, 10f), 1f, d => d.dispenserDrinkType = DrinkType.Water);
		});
		Engine.Step(2);
		var views = cup.GetComponent<SwitchViewOnDrinkDepleted>();
		GameObject water = cup.contentGroup.Find("Water").gameObject;

		Vector2 mouth = Over(PartOf(kid, CharacterBodyPart.Face));
		// Held at the mouth for 1 s the drinking sound plays once and the amount starts dropping
		// from 100.
		Hold(ScreenOf(cup), mouth, 1f);
		Assert.Equal(1, Plays(p.sceneSound.characterDrinking));
		Assert.True(cup.drinkAmount < 100f);
		// After 2 more s the amount stops at 10, not 0, the depleted clip has played once and the
		// empty view shows.
		Engine.Run(2f);
		Assert.Equal(10f, cup.drinkAmount);
		Assert.Equal(1, Plays(cup.GetComponent<PlayClipOnDrinkDepleted>().drinkDepletedClip));
		Assert.False(cup.contentGroup.gameObject.activeSelf);
		Assert.True(views.viewOnDrinkDepleted.activeSelf && !views.viewOnDrinkFull.activeSelf);

		// The empty cup is moved from the mouth to the tap over 0.8 s; the drop there fills it
		// back to 100 with the water and full views on.
		Move(mouth, Over(tap), 0.8f);
		Engine.PointerUp(Over(tap));
		Assert.Equal(100f, cup.drinkAmount);
		Assert.True(cup.contentGroup.gameObject.activeSelf && water.activeSelf);
		Assert.True(views.viewOnDrinkFull.activeSelf);
		Assert.False(views.viewOnDrinkDepleted.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void JugTiltedOverAnAlmostEmptyCupRefillsIt()
	{
		var (p, room) = PlayingRoom();
		DrinkableProperty cup = null;
		Interactable jug = null;
		Engine.Build(() => {
			// The cup starts at 20 and gets its own receiver, so the jug can pour into it.
			cup = Cup(room, new Vector3(1.5f, 3.5f, 10f), 20f);
			Receiver<DrinkablePropertyReceiver>("CupReceiver", cup.transform, Vector3.zero, 1f);
			jug = Item("Jug", Items(room), new Vector3(-1f, 3.5f, 10f));
			Add<DrinkDispenser>(jug, d => { d.dispenserDrinkType = DrinkType.Water; d.servingRotation = new Vector3(0f, 0f, 60f); });
		});
		Engine.Step();

		// With 0 for the hold time, the loop below runs 60 steps and keeps the largest tilt of the
		// jug's view.
		Hold(ScreenOf(jug), Over(cup), 0f);
		float tilt = 0f;
		for (int i = 0; i < 60; i++) {
			Engine.Step();
			tilt = Mathf.Max(tilt, Quaternion.Angle(jug.view.transform.localRotation, Quaternion.identity));
		}
		Assert.True(tilt > 30f);
		// The pour tilts the jug more than 30 degrees, fills the cup to 100 and plays the refill
		// sound once.
		Assert.Equal(100f, cup.drinkAmount);
		Assert.Equal(1, Plays(p.sceneSound.OnLiquidRefill));
		// Released, the jug's view is back at its origin.
		Engine.PointerUp(Over(cup));
		Assert.Equal(Vector3.zero, jug.view.transform.localPosition);
		Assert.Empty(errors);
	}

	[Fact]
	public void HatHidesTheHairUntilTakenOffGloveAndGlassesGoOnHandAndFace()
	{
		var (p, room) = PlayingRoom();
		CharacterProperty kid = null;
		Interactable hat = null, glove = null, glasses = null;
		GameObject worn = null;
		Engine.Build(() => {
			kid = Character(room, new Vector3(-2f, 0f, 11f));
			Wearable(hat = Item("Hat", Items(room), new Vector3(-1f, 3.5f, 10f)), CharacterBodyPart.Head, true);
			Add<HideHairOnWeared>(hat);
			Wearable(glove = Item("Glove", Items(room), new Vector3(0f, 3.5f, 10f)), CharacterBodyPart.RightArm);
			worn = Child(glove, "Worn").gameObject;
			Add<SwitchViewOnWearableEvent>(glove, v => { v.viewOnWearing = worn; v.viewOnReleased = Child(glove, "Loose").gameObject; });
			Wearable(glasses = Item("Glasses", Items(room), new Vector3(1f, 3.5f, 10f)), CharacterBodyPart.Face);
		});
		Engine.Step(2);
		// HairShown is the HideWithHat group of the current cut and colour, on at start.
		Assert.True(HairShown(kid).activeSelf);

		// The hat goes on the head container, counts as the head item and hides that group.
		Drop(hat, Over(PartOf(kid, CharacterBodyPart.Head)));
		Assert.Same(kid.containerHead, hat.transform.parent);
		Assert.Same(hat.wearable, kid.headInteractable);
		Assert.False(HairShown(kid).activeSelf);
		Drop(glove, Over(PartOf(kid, CharacterBodyPart.RightArm)));
		Assert.Same(kid.containerHandR, glove.transform.parent);
		Assert.True(worn.activeSelf);
		// The glasses also go on the head container but count as the face item.
		Drop(glasses, Over(PartOf(kid, CharacterBodyPart.Face)));
		Assert.Same(kid.containerHead, glasses.transform.parent);
		Assert.Same(glasses.wearable, kid.faceInteractable);

		// Touch detector 1 is the head detector that Character moves in front of the head; holding
		// it takes the hat off, empties the head slot and shows the hair again.
		Hold(ScreenOf(kid.touchDetectors[1]), new Vector2(300f, 600f));
		Assert.True(hat.isDragging);
		Assert.Same(Items(room), hat.transform.parent);
		Assert.Null(kid.headInteractable);
		Assert.True(HairShown(kid).activeSelf);
		Engine.PointerUp(new Vector2(300f, 600f));
		Assert.Empty(errors);
	}

	[Fact]
	public void DressReplacesTheDefaultClothesAndPopsOutWhenAShirtIsPutOn()
	{
		var (p, room) = PlayingRoom();
		CharacterProperty kid = null;
		OutfitProperty dress = null, shirt = null;
		Engine.Build(() => {
			kid = Character(room, new Vector3(-2f, 0f, 11f));
			dress = Outfit(room, "Dress", new Vector3(-1f, 3.5f, 10f), CharacterBodyPart.WholeBody);
			shirt = Outfit(room, "Shirt", new Vector3(0f, 3.5f, 10f), CharacterBodyPart.BodyTop);
		});
		Engine.Step(2);
		GameObject defaultShirt = kid.containerBody.Find("Character_Shirt_Default").gameObject;
		GameObject defaultShorts = kid.containerHip.Find("Character_Shorts_Default").gameObject;
		Vector2 body = Over(PartOf(kid, CharacterBodyPart.WholeBody));

		// The dress object itself goes off under the kid while its top and skirt move to the body
		// and hip bones, hiding the default shirt and shorts.
		Drop(dress, body);
		Assert.False(dress.gameObject.activeSelf);
		Assert.Same(kid.transform, dress.transform.parent);
		Assert.Same(kid.containerBody, dress.bodyUp.parent);
		Assert.Same(kid.containerHip, dress.pelvis.parent);
		Assert.False(defaultShirt.activeSelf || defaultShorts.activeSelf);
		Assert.Equal(1, Plays(p.sceneSound.OnSuccess));
		Assert.True(AnyActive(p.effects.SuccessParticles));

		// The shirt takes the body bone; the dress pops back out, active with its parts home, the
		// default shorts return and the default shirt stays hidden.
		Drop(shirt, body);
		Assert.Same(kid.containerBody, shirt.bodyUp.parent);
		Assert.True(dress.gameObject.activeSelf);
		Assert.Same(Items(room), dress.transform.parent);
		Assert.Same(dress.outfitPartsGroup, dress.bodyUp.parent);
		Assert.Same(dress.outfitPartsGroup, dress.pelvis.parent);
		Assert.True(defaultShorts.activeSelf);
		Assert.False(defaultShirt.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void BrushChangesTheHaircutFlaskTintsTheHairAndSprayRestoresIt()
	{
		var (p, room) = PlayingRoom();
		CharacterProperty kid = null;
		Interactable brush = null, flask = null, spray = null;
		Engine.Build(() => {
			kid = Character(room, new Vector3(-2f, 0f, 11f));
			Add<HairBrushCharacterInteraction>(brush = Item("Brush", Items(room), new Vector3(-1f, 3.5f, 10f)));
			Add<LabFlask>(flask = Item("Flask", Items(room), new Vector3(0f, 3.5f, 10f)), f => f.flasketColor = 1);
			Add<LabHairColorSpray>(spray = Item("Spray", Items(room), new Vector3(1f, 3.5f, 10f)));
		});
		Engine.Step(2);
		Vector2 head = Over(PartOf(kid, CharacterBodyPart.Head));

		// The brush switches to cut 1 and hides cut 0.
		Drop(brush, head, 1.2f);
		Assert.Equal(1, kid.appearance.hairNum);
		Assert.True(kid.containerHair.GetChild(1).gameObject.activeSelf);
		Assert.False(kid.containerHair.GetChild(0).gameObject.activeSelf);

		// Flask colour 1 is expected to give hair colour 6 within cut 1.
		Drop(flask, head, 1.2f);
		Assert.Equal(6, kid.appearance.hairColorNum);
		Assert.True(kid.containerHair.GetChild(1).GetChild(6).gameObject.activeSelf);
		Assert.False(kid.containerHair.GetChild(1).GetChild(0).gameObject.activeSelf);

		// The spray puts the hair colour back to 0.
		Drop(spray, head);
		Assert.Equal(0, kid.appearance.hairColorNum);
		Assert.True(kid.containerHair.GetChild(1).GetChild(0).gameObject.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void CharacterSaysItsLineOnceWhileAnItemIsHeldOverIt()
	{
		var (p, room) = PlayingRoom();
		CharacterProperty kid = null;
		Interactable toy = null;
		AudioClip wow = new AudioClip("wow", 2.5f);
		Engine.Build(() => {
			kid = Character(room, new Vector3(-2f, 0f, 11f));
			Add<PlayClipOnCharacterDrag>(toy = Item("Toy", Items(room), new Vector3(-1f, 3.5f, 10f)), c => c.clipOnCharacterDrag = wow);
		});
		Engine.Step(2);

		// The 2.5 s line is held over the body for 2 s and must have been played once.
		Hold(ScreenOf(toy), Over(PartOf(kid, CharacterBodyPart.WholeBody)), 2f);
		Assert.Equal(1, Plays(wow));
		Engine.PointerUp(Over(kid));
		Assert.Empty(errors);
	}
}
