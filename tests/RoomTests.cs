// Moving between rooms, scrolling, room states, light, props, garbage, restroom, weather.
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using Xunit;
using Example;
using static Example.SceneBuilder;
using static RoomScenes;
using static TestScenes;

/// <summary>
/// Each test builds its own scene through Play, drives it with Engine taps, drags and timed runs,
/// and ends by asserting that the errors collection stayed empty.
/// </summary>
public class RoomTests : GameTest
{
	/// <summary>
	/// Passes when the two points are less than 0.01 units apart, so (2, 0, 0) against (2.005, 0,
	/// 0) passes; on failure the message shows both vectors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);

	[Fact]
	public void ArrowMovesTheCameraToTheGardenWithTouchBlockedUntilItArrives()
	{
		var (p, room) = Play();
		GameDelegate input = p.gameDelegate;
		CharacterSelectionDockSlider dock = room.controller.characterSelectionDock.slider;
		// The dock is opened and given 0.6 seconds to settle first, so that the arrow tap below
		// can be shown to close it.
		Engine.Tap(dock.gameObject);
		Assert.True(dock.dockOpened);
		Engine.Run(0.6f);

		// The asserts right after this tap run with no time advanced, so they check the start of
		// the move: input is blocked, the garden is already active before the camera arrives, the
		// dock is closed and the room-change sound plays.
		Engine.Tap(ScreenOf(room.toSecond));
		Assert.True(room.controller.isMovingToNewLocation);
		Assert.False(input.allowDrag || input.touchRaycaster.enabled || input.touchRaycaster2D.enabled);
		Assert.True(room.second.gameObject.activeSelf);
		Assert.False(dock.dockOpened);
		Assert.True(Playing(p.sceneSound.ChangeRoom));

		// After 1.5 seconds the move is over: the classroom is switched off, drag and both
		// raycasters are back, the back button shows, and the arrows swap so only the one leading
		// back is visible.
		Engine.Run(1.5f);
		Assert.Same(room.second, room.controller.actualLocation);
		Near(room.second.cameraPosition, p.camera.transform.localPosition);
		Assert.False(room.first.gameObject.activeSelf);
		Assert.True(input.allowDrag && input.touchRaycaster.enabled && input.touchRaycaster2D.enabled);
		Assert.True(p.gameUIManager.backLocationButton.activeSelf);
		Assert.True(room.toFirst.transform.Find("Arrow").gameObject.activeSelf);
		Assert.False(room.toSecond.transform.Find("Arrow").gameObject.activeSelf);
		// The garden's ambiance volume of 0.4 and ambient light of 0.87 are compared to two
		// decimal places.
		Assert.Equal(0.4f, p.sceneSound.ambianceSource.volume, 2);
		Assert.Equal(0.87f, RenderSettings.ambientIntensity, 2);
		Assert.Equal(0.87f, RenderSettings.ambientLight.r, 2);
		Assert.Empty(errors);
	}

	[Fact]
	public void BackButtonReturnsToTheClassroomAndPostsTheTimeSpentInTheGarden()
	{
		var (p, room) = Play();
		Engine.Tap(ScreenOf(room.toSecond));
		// The 4-second stay, counted from the arrow tap, is what the 3.9 to 4.2 TimeSpent window
		// checked below allows for.
		Engine.Run(4f);

		// The back button is tapped at the screen point of its first child.
		Engine.Tap(ScreenOf(p.gameUIManager.backLocationButton.transform.GetChild(0)));
		Engine.Run(1.5f);
		Assert.Same(room.first, room.controller.actualLocation);
		Near(room.first.cameraPosition, p.camera.transform.localPosition);
		Assert.False(room.second.gameObject.activeSelf);
		Assert.True(room.first.gameObject.activeSelf);
		// Back in the classroom the ambiance volume drops to 0, against 0.4 in the garden.
		Assert.Equal(0f, p.sceneSound.ambianceSource.volume, 2);
		// Last is used so that only the most recent TimeSpentInRoom post is checked.
		AnalyticsEvent posted = Analytics.events.Last(e => e.name == "TimeSpentInRoom");
		Assert.Equal("Garden", posted.data["Location"]);
		Assert.InRange((float)posted.data["TimeSpent"], 3.9f, 4.2f);
		Assert.Empty(errors);
	}

	[Fact]
	public void DraggingTheBackgroundOrAnItemAtTheEdgeScrollsTheRoomWithinItsBounds()
	{
		// Scrolling is switched on for the classroom before the scene is built, with a scroll size
		// of 1.5.
		var (p, room) = Play(r => { r.first.allowScroll = true; r.first.locationScrollSize = 1.5f; });
		Transform cam = p.camera.transform;
		// The camera's right-hand limit: 1280 / 720 is about 1.778, times 2.15 is about 3.822, and
		// 6.28 minus that leaves about 2.46.
		float bound = 6.28f - 1280f / 720f * 2.15f;

		// A 200-pixel leftward drag in 10 steps moves the camera to x = 2; the same drag again
		// would go past the limit, so the camera stops at the bound of about 2.46.
		Engine.Drag(new Vector2(640f, 550f), new Vector2(440f, 550f), 10);
		Assert.Equal(2f, cam.localPosition.x, 2);
		Engine.Drag(new Vector2(640f, 550f), new Vector2(440f, 550f), 10);
		Assert.Equal(bound, cam.localPosition.x, 2);

		// The ball is dragged from its own screen point to x = 20, near the left edge, which
		// starts edge scrolling instead of a background drag.
		Engine.PointerDown(ScreenOf(room.ball));
		for (int i = 1; i <= 10; i++)
			Engine.PointerMove(Vector2.Lerp(ScreenOf(room.ball), new Vector2(20f, 300f), i / 10f));
		// After 0.3 seconds at the edge the camera has not moved yet; after a further 0.5 seconds
		// it has moved more than half a unit to the left.
		Engine.Run(0.3f);
		Assert.Equal(bound, cam.localPosition.x, 2);
		Engine.Run(0.5f);
		Assert.True(cam.localPosition.x < bound - 0.5f);
		Engine.PointerUp(new Vector2(20f, 300f));
		Assert.Empty(errors);
	}

	[Fact]
	public void ToiletDoorsOpenOnTapAndACharacterOnTheSeatClosesThemUntilTheFlush()
	{
		Restroom wc = null;
		// wc is set inside the extra action, which runs while the room's scene is built, so the
		// restroom's parts are known before the first tap.
		var (p, room) = Play(r => wc = RestroomScene.Build(Items(r)));
		Engine.Tap(ScreenOf(wc.toilet));
		Engine.Run(0.6f);
		Assert.True(wc.toilet.isToiletDoorOpen);
		// eulerAngles reports 0 to 360 degrees, so a door at -100 reads 260; subtracting 360
		// brings it back to the edgeDoorRotation that Build set.
		Assert.Equal(-100f, wc.toilet.leftDoorView.localRotation.eulerAngles.y - 360f, 1);
		Assert.True(Playing(wc.toilet.openToiletDoorClip));
		// Open doors enable the inside, the open-doors collider and the bowl, and turn off the
		// toilet's own box, which Build listed as its doors-closed collider.
		Assert.True(wc.inside.gameObject.activeSelf && wc.openDoors.enabled && wc.bowl.enabled);
		Assert.False(wc.toilet.GetComponent<BoxCollider>().enabled);

		Engine.Run(1.5f);
		// The character is held over the seat and then released there, so the seat's
		// CharacterCaptor takes it and parents it to the seat.
		Hold(ScreenOf(room.character), ScreenOf(wc.seat));
		Engine.PointerUp(ScreenOf(wc.seat));
		Engine.Run(0.6f);
		Assert.Same(wc.seat.transform, room.character.transform.parent);
		Assert.False(wc.toilet.isToiletDoorOpen);
		Near(Vector3.zero, wc.toilet.leftDoorView.localEulerAngles);
		// Once a character sits, the doors close and all three colliders go off, so nothing can be
		// dropped in the bowl.
		Assert.False(wc.openDoors.enabled || wc.toilet.GetComponent<BoxCollider>().enabled || wc.bowl.enabled);

		// After another 1.5 seconds the flush plays, the doors reopen and the shared puddle shows,
		// while the bowl stays disabled.
		Engine.Run(1.5f);
		Assert.True(Playing(wc.toilet.toiletFlushClip));
		Assert.True(wc.toilet.isToiletDoorOpen);
		Assert.True(wc.toilet.puddle.puddleView.gameObject.activeSelf);
		Assert.False(wc.bowl.enabled);
		Assert.Empty(errors);
	}

	[Fact]
	public void FaucetRunsWaterAndPaperPulledFromTheDispenserIsFlushedBack()
	{
		Restroom wc = null;
		var (p, room) = Play(r => wc = RestroomScene.Build(Items(r)));
		RestroomTap faucet = wc.faucet;
		// A single tap starts the particles and the looping running-water sound, turns the faucet
		// view to 290 degrees and shows the same puddle the toilet uses.
		Engine.Tap(ScreenOf(faucet));
		Engine.Run(0.5f);
		Assert.True(faucet.waterParticles.isPlaying);
		Assert.True(SourceOf(faucet.runningWaterClip).loop && Playing(faucet.runningWaterClip));
		Assert.True(Playing(faucet.faucetClip));
		Assert.Equal(290f, faucet.faucetView.localEulerAngles.z, 1);
		Assert.True(wc.toilet.puddle.puddleView.gameObject.activeSelf);
		// After a 0.6-second wait the second tap turns the water off, which is checked 1.1 seconds
		// later.
		Engine.Run(0.6f);
		Engine.Tap(ScreenOf(faucet));
		Engine.Run(1.1f);
		Assert.False(faucet.waterParticles.isPlaying || Playing(faucet.runningWaterClip));

		// The doors are opened first, because the bowl collider that receives the paper is only
		// enabled while the doors are open.
		Engine.Tap(ScreenOf(wc.toilet));
		Engine.Run(0.6f);
		Vector2 from = ScreenOf(wc.dispenser), to = ScreenOf(wc.bowl);
		// While the paper is held it is moved under the room's Items and shown, and the roll view
		// is hidden.
		Hold(from, to);
		Assert.Same(Items(room), wc.paper.transform.parent);
		Assert.True(wc.paper.gameObject.activeSelf);
		Assert.False(wc.dispenser.paperRollView.activeSelf);
		// Releasing the paper over the bowl puts it back under the dispenser's paperGroup, hides
		// it and shows the roll again.
		Engine.PointerUp(to);
		Engine.Run(0.5f);
		Assert.Same(wc.dispenser.paperGroup, wc.paper.transform.parent);
		Assert.False(wc.paper.gameObject.activeSelf);
		Assert.True(wc.dispenser.paperRollView.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void WeatherSwitchesObjectsAndSnowWhileCarsSkyAndDecorationsTurnAtTheSetTimeSpeed()
	{
		// These locals are filled inside the scene builder, so the asserts below can reach the
		// objects it creates.
		GameObject sunny = null, snowy = null;
		WeatherSwitchGameObjects switcher = null;
		ParticleSystem snow = null;
		EnvironmentController env = null;
		Transform fan = null;
		MeshRenderer sea = null;
		var (p, room) = Play(r => {
			GameObject world = Obj("World", r.second.transform);
			Add<WeatherManager>(world);
			sunny = Obj("Sun", world.transform);
			snowy = Obj("Snowman", world.transform);
			// The sun is shown up to a weather value of 0.3 and the snowman from 0.5, so the 0.8
			// and 0.1 used below fall on opposite sides of both limits.
			switcher = Add<WeatherSwitchGameObjects>(world, w => w.weatherGameObjects = new[] {
				new WeatherGameObject { weatherGameObject = sunny, maxWeatherValue = 0.3f },
				new WeatherGameObject { weatherGameObject = snowy, minWeatherValue = 0.5f } });
			Add<SnowParticles>(Obj("Snow", world.transform));
			snow = Add<ParticleSystem>(Obj("Flakes", world.transform.Find("Snow")));
			env = Add<EnvironmentController>(world, e => {
				e.skybox = Obj("Sky", world.transform).transform;
				e.skyboxRotationVelocity = new Vector3(0f, 0.1f, 0f);
				// Car1 is placed 10 units from the origin so that its turn can be measured as an
				// angle around the origin; the other two cars stay at the origin.
				e.car1 = Obj("Car1", null, new Vector3(10f, 0f, 0f)).transform;
				e.car2 = Obj("Car2").transform;
				e.car3 = Obj("Car3").transform;
			});
			fan = Add<RotateOnUpdate>(Obj("Fan", world.transform), f => f.rotationDelta = new Vector3(0f, 1f, 0f)).transform;
			sea = Add<MeshRenderer>(Obj("Sea", world.transform));
			Add<MaterialTextureOffset>(sea.gameObject);
			Add<TimeSpeed>(world);
			// Starting in the garden keeps the world active from the first frame, so its initial
			// weather state can be checked at once.
			r.controller.startingLocation = r.second;
		});
		Assert.True(sunny.activeSelf);
		Assert.False(snowy.activeSelf);
		Assert.Equal(0f, snow.emission.rateOverTime);

		WeatherManager.instance.UpdateWeatherValue(0.8f);
		Assert.False(sunny.activeSelf);
		Assert.True(snowy.activeSelf);
		// Both snow checks fit a rate of 100 times the weather value: 0.8 gives 80 here and 0.1
		// gives 10 below.
		Assert.Equal(80f, snow.emission.rateOverTime, 2);

		// TimeSpeed has set the time scale to 0.5, so the 1-second run below advances Time.time by
		// only 0.5.
		Assert.Equal(0.5f, Time.timeScale);
		Vector3 car = env.car1.position;
		float sky = env.skybox.localEulerAngles.y, turn = fan.localEulerAngles.y, time = Time.time;
		Engine.Run(1f);
		// Over that run the car and the sky each turn 6 degrees, the fan turns 60 degrees, and the
		// sea's texture offset x ends at 0.2 times Time.time.
		Assert.Equal(6f, Vector3.Angle(car, env.car1.position), 1);
		Assert.Equal(6f, env.skybox.localEulerAngles.y - sky, 0);
		Assert.Equal(60f, fan.localEulerAngles.y - turn, 0);
		Assert.Equal(0.5f, Time.time - time, 2);
		Assert.Equal(Time.time * 0.2f, sea.sharedMaterial.GetTextureOffset("_MainTex").x, 2);

		// a room left and entered again shows the weather set while it was away
		Engine.Tap(ScreenOf(room.toFirst));
		Engine.Run(3f);
		WeatherManager.instance.UpdateWeatherValue(0.1f);
		Engine.Tap(ScreenOf(room.toSecond));
		Engine.Run(3f);
		Assert.True(sunny.activeSelf);
		Assert.False(snowy.activeSelf);
		Assert.Equal(10f, snow.emission.rateOverTime, 2);

		// a switch that is gone hears the weather no more
		Object.Destroy(switcher);
		// Object.Destroy takes effect at the end of the frame, so a step is run before the weather
		// changes again.
		Engine.Step();
		WeatherManager.instance.UpdateWeatherValue(0.8f);
		// The sun stays on because its switch is gone, while the snow, driven by its own
		// component, still follows the new value.
		Assert.True(sunny.activeSelf);
		Assert.Equal(80f, snow.emission.rateOverTime, 2);
		Assert.Empty(errors);
	}

	[Fact]
	public void SportsSelectorShowsOnEntryAndTurnsTheBasketCourtIntoTheVolleyCourt()
	{
		LocationStateSportCourt court = null;
		// The Sports location is built at x = 40, and its arrow, named ToSports, sits in the
		// classroom at (0, 3, 8).
		var (p, room) = Play(r => court = StateRoom<LocationStateSportCourt>(r, "Sports", new Vector3(40f, 0f, 0f), new Vector3(0f, 3f, 8f)));
		LocationStatesController selector = p.gameUIManager.sportsLocationStatesController;
		Engine.Tap(ScreenOf(room.first.transform.Find("ToSports")));
		Engine.Run(1.5f);
		// On arrival the left basketball court stands at 270 degrees, and the sports selector and
		// its group have slid in to x = 0.
		Assert.Equal(270f, court.basketballCourtLeft.localEulerAngles.z, 1);
		Assert.Equal(0f, selector.transform.localPosition.x, 2);
		Assert.Equal(0f, selector.selectorGroup.localPosition.x, 2);

		// State 1 is chosen directly on the selector; its servo clip plays after 1.2 seconds and
		// the volleyball layout is in place 2 seconds later.
		selector.OnTapOnState(1);
		Engine.Run(1.2f);
		Assert.True(Playing(court.servoClip1));
		Engine.Run(2f);
		Assert.Equal(0.72f, court.volleyballNet.localPosition.y, 2);
		Assert.Equal(3.15f, court.volleyballBaseLeft.localPosition.z, 2);
		Assert.Equal(-3.15f, court.volleyballBaseRight.localPosition.z, 2);
		Assert.Equal(0f, court.basketballCourtLeft.localEulerAngles.z, 1);
		// After that change the third state's tap detector is hidden and its icon is dimmed to
		// black at 0.2 alpha.
		Assert.False(selector.tapDetector_2.activeSelf);
		Assert.Equal(new Color(0f, 0f, 0f, 0.2f), selector.selectorIcon_2.color);
		Assert.Empty(errors);
	}

	[Fact]
	public void TheatreSelectorClosesTheCurtainsAndRaisesTheStageSetWithItsShelves()
	{
		LocationStateTheatre stage = null;
		var (p, room) = Play(r => {
			stage = StateRoom<LocationStateTheatre>(r, "Theatre", new Vector3(60f, 0f, 0f), new Vector3(0f, 3f, 8f));
			// Parts only fills Transform, GameObject and AudioClip fields, so the spotlight
			// MeshRenderer is added by hand.
			stage.spotlightMaterial = Add<MeshRenderer>(Obj("Spotlight", stage.transform));
		});
		Engine.Tap(ScreenOf(room.first.transform.Find("ToTheatre")));
		Engine.Run(1.5f);
		Assert.Equal(0f, p.gameUIManager.theatreLocationStatesController.transform.localPosition.x, 2);

		p.gameUIManager.theatreLocationStatesController.OnTapOnState(0);
		// 0.8 seconds after state 0 is chosen the curtains are stretched wide and the shelf
		// colliders are off while the set changes.
		Engine.Run(0.8f);
		Assert.True(stage.leftCurtain.localScale.x > 4f);
		Assert.False(stage.rightShelfState3.GetComponent<Collider>().enabled || stage.leftShelfState1.GetComponent<Collider>().enabled);
		Engine.Run(1f);
		Assert.True(Playing(stage.stageClip));
		// By 3.3 seconds the curtains are back to scale 1, the set has turned and lowered, and
		// only the state-1 shelf collider is enabled again.
		Engine.Run(1.5f);
		Assert.Equal(1f, stage.leftCurtain.localScale.x, 2);
		Assert.Equal(180f, stage.leftBush.localEulerAngles.z, 1);
		Assert.Equal(-1.5f, stage.keynoteDesk.localPosition.y, 2);
		Assert.Equal(0f, stage.leftShelfGroup.localPosition.y, 2);
		Assert.True(stage.leftShelfState1.GetComponent<Collider>().enabled);
		Assert.False(stage.rightShelfState3.GetComponent<Collider>().enabled);
		Assert.Empty(errors);
	}

	[Fact]
	public void BlindDimsTheRoomAndTheProjectorLowersItsScreenAndCyclesSlides()
	{
		ToggleBlindOnTap blind = null;
		ProjectorController projector = null;
		Curtains curtains = null;
		var (p, room) = Play(r => {
			Transform items = Items(r);
			// Parts fits Prop's init parameter directly, and the added TapReaction lets screen
			// taps reach the blind.
			blind = Prop<ToggleBlindOnTap>("Blind", items, new Vector3(-3f, 4f, 10f), Parts);
			Add<TapReaction>(blind.gameObject);
			projector = Prop<ProjectorController>("Projector", items, new Vector3(3f, 5f, 10f), pc => {
				Parts(pc);
				pc.blind = blind;
				// screens is an array, which Parts leaves empty, so the two slides are made here.
				pc.screens = new[] { Obj("Slide0", pc.transform), Obj("Slide1", pc.transform) };
			});
			curtains = Add<Curtains>(Obj("Curtains", items), Parts);
		});
		Engine.Tap(ScreenOf(blind));
		Engine.Run(0.6f);
		// A lowered blind dims the ambient light to 0.5; raising it again after a short wait
		// restores 0.87.
		Assert.Equal(1f, blind.blindScreenView.localScale.y, 2);
		Assert.Equal(-2.5f, blind.blindBarView.localPosition.y, 2);
		Assert.Equal(0.5f, RenderSettings.ambientIntensity, 2);
		Engine.Run(0.5f);
		Engine.Tap(ScreenOf(blind));
		Engine.Run(0.6f);
		Assert.Equal(0.05f, blind.blindScreenView.localScale.y, 2);
		Assert.Equal(0.87f, RenderSettings.ambientIntensity, 2);

		// The projector lowers its screen, shows its indicator, hides the class-board receiver and
		// dims the room just as the blind does.
		Engine.Tap(ScreenOf(projector));
		Engine.Run(0.6f);
		Assert.Equal(Vector3.one, projector.projectorScreenGroup.localScale);
		Assert.True(projector.projectorIndicator.activeSelf);
		Assert.False(projector.classBoardReceiver.activeSelf);
		Assert.Equal(0.5f, RenderSettings.ambientIntensity, 2);
		GameObject slide = projector.screens.Single(s => s.activeSelf);
		// Single requires exactly one slide to be showing; 5 seconds later that slide is hidden as
		// the slides cycle.
		Engine.Run(5f);
		Assert.False(slide.activeSelf);
		Engine.Tap(ScreenOf(projector));
		Engine.Run(0.6f);
		Assert.Equal(0.05f, projector.projectorScreenGroup.localScale.y, 2);
		Assert.True(projector.classBoardReceiver.activeSelf);
		Assert.Equal(0.87f, RenderSettings.ambientIntensity, 2);

		// The left curtain starts at scale 0.2, and a touch-down with 2 opens it to 1.
		Assert.Equal(0.2f, curtains.LeftCurtainView.localScale.x, 2);
		curtains.OnLeftCurtainTouchDown(2f);
		Assert.Equal(1f, curtains.LeftCurtainView.localScale.x, 2);
		Assert.Empty(errors);
	}

	[Fact]
	public void TappedPropRunsEachOfItsFeedbackActionsOncePerCooldown()
	{
		Transform view = null, lid = null;
		GameObject glow = null;
		Collider drawer = null;
		ParticleSystem sparks = null;
		FeedbackActionToggleAudioClip hum = null;
		// Two clips with their own names let the test tell which of the play-clip action's clips
		// sounds on each tap.
		AudioClip ding = new AudioClip("ding", 1f), dong = new AudioClip("dong", 1f);
		var (p, room) = Play(r => {
			GameObject go = Prop<TapReaction>("Lamp", Items(r), new Vector3(-3f, 4f, 10f)).gameObject;
			view = Obj("View", go.transform).transform;
			lid = Obj("Lid", go.transform).transform;
			glow = Obj("Glow", go.transform);
			drawer = Box(Obj("Drawer", go.transform), Vector3.one * 0.2f);
			sparks = Particles("Sparks", go.transform);
			Add<FeedbackActionBounce>(go, a => a.target = view);
			Add<FeedbackActionMoveTransform>(go, a => { a.target = view; a.positionOnEnabled = Vector3.up; });
			Add<FeedbackActionRotateTransform>(go, a => { a.target = lid; a.rotationOnEnabled = new Vector3(0f, 0f, 90f); });
			Add<FeedbackActionToggleGameObject>(go, a => a.target = glow);
			Add<FeedbackActionToggleColliders>(go, a => { a.target = drawer.gameObject; a.activeOnStart = true; });
			Add<FeedbackActionToggleParticles>(go, a => a.particles = sparks);
			Add<FeedbackActionPlayClip>(go, a => a.clips = new[] { ding, dong });
			hum = Add<FeedbackActionToggleAudioClip>(go, a => { Clips(a, 5f); a.playInLoop = true; });
		});
		Assert.False(glow.activeSelf || sparks.isPlaying);

		// The bounce squashes the view at once, below 0.95 on y.
		Engine.Tap(ScreenOf(lid));
		Assert.True(view.localScale.y < 0.95f);
		Engine.Run(0.6f);
		// This tap comes 0.6 seconds after the first, and the state checked right after it is the
		// one the first tap set, so it is not acted on.
		Engine.Tap(ScreenOf(lid));
		Near(Vector3.up, view.localPosition);
		Near(Vector3.one, view.localScale);
		Assert.Equal(90f, lid.localEulerAngles.z, 1);
		Assert.True(glow.activeSelf && sparks.isPlaying && Playing(ding) && Playing(p.sceneSound.OnTapSound));
		Assert.False(drawer.enabled);
		Assert.True(SourceOf(hum.activeClip).loop);
		Assert.True(p.effects.TapParticles.transform.GetChild(0).gameObject.activeSelf);

		Engine.Run(0.5f);
		// This tap, 1.1 seconds after the first, turns every action back and plays the second
		// clip.
		Engine.Tap(ScreenOf(lid));
		Engine.Run(0.6f);
		Near(Vector3.zero, view.localPosition);
		Assert.Equal(0f, lid.localEulerAngles.z, 1);
		Assert.False(glow.activeSelf || sparks.isPlaying || SourceOf(hum.activeClip).loop);
		Assert.True(drawer.enabled && Playing(dong) && SourceOf(hum.inactiveClip).loop);
		Assert.Empty(errors);
	}

	[Fact]
	public void ClockSpinsToTheNextTimeAndTheRadioPlaysNotesForNineSeconds()
	{
		ClockFeedbackAction clock = null;
		FeedbackActionRadio radio = null;
		var (p, room) = Play(r => {
			clock = Prop<ClockFeedbackAction>("Clock", Items(r), new Vector3(0f, 5f, 10f), Parts);
			radio = Prop<FeedbackActionRadio>("Radio", Items(r), new Vector3(-3f, 4f, 10f), a => {
				a.musicalNotesParticles = Particles("Notes", a.transform);
				Clips(a);
			});
			Add<TapReaction>(clock.gameObject);
			Add<TapReaction>(radio.gameObject);
		});
		// The minute hand moves by itself, with no tap, within one second.
		float minute = clock.minuteHand.localEulerAngles.z;
		Engine.Run(1f);
		Assert.NotEqual(minute, clock.minuteHand.localEulerAngles.z, 1);

		// Both props are tapped in the same frame, so the clock's pulse, the plop sound and the
		// radio's music are checked together.
		Engine.Tap(ScreenOf(clock));
		Engine.Tap(ScreenOf(radio));
		Assert.True(clock.clock.localScale.x > 1.02f);
		Assert.True(Playing(p.sceneSound.ascendentPlops) && Playing(radio.shortMusicClip));
		Assert.True(radio.musicalNotesParticles.isPlaying);
		Engine.Run(2.1f);
		Assert.Equal(270f, clock.hourHand.localEulerAngles.z, 1);
		// The notes still play at 2.1 seconds and have stopped 7 seconds later.
		Engine.Run(7f);
		Assert.False(radio.musicalNotesParticles.isPlaying);
		Assert.Empty(errors);
	}

	[Fact]
	public void SlidingCabinetDoorsOpenOneStorageAtATimeAndHideTheCoveredDoor()
	{
		SlidingDoorTapReaction left = null, right = null;
		Collider leftShelf = null, rightShelf = null;
		var (p, room) = Play(r => {
			GameObject cabinet = Obj("Cabinet", Items(r), new Vector3(0f, -2.5f, 10f));
			SlidingDoorController controller = Add<SlidingDoorController>(cabinet);
			// Each door uses its own box collider as its tap detector, and a TapReaction lets taps
			// reach it.
			SlidingDoorTapReaction Door(string name, float x) {
				var d = Prop<SlidingDoorTapReaction>(name, cabinet.transform, new Vector3(x, 0f, 0f), t => {
					t.slidingDoorController = controller;
					t.tapDetector = t.GetComponent<Collider>();
				});
				Add<TapReaction>(d.gameObject);
				return d;
			}
			controller.leftDoor = left = Door("LeftDoor", -1f);
			controller.rightDoor = right = Door("RightDoor", 1f);
			// The right door is given side 1; the left door keeps the default.
			right.side = 1;
			controller.leftStorage = Obj("LeftStorage", cabinet.transform, new Vector3(-1f, 0f, 1f));
			controller.rightStorage = Obj("RightStorage", cabinet.transform, new Vector3(1f, 0f, 1f));
			leftShelf = Box(Obj("Shelf", controller.leftStorage.transform), Vector3.one);
			rightShelf = Box(Obj("Shelf", controller.rightStorage.transform), Vector3.one);
		});
		Assert.False(leftShelf.enabled || rightShelf.enabled);

		// Opening the left door enables only the left shelf and turns off the right door's tap
		// detector, so the covered door cannot be tapped.
		Engine.Tap(ScreenOf(left));
		Assert.True(leftShelf.enabled);
		Assert.False(rightShelf.enabled || right.tapDetector.enabled);
		Engine.Run(1.1f);
		// The tap on the covered right door changes nothing, and its side stays 1.
		Engine.Tap(ScreenOf(right));
		Assert.Equal(1, right.side);

		// A second tap on the left door closes it and turns both shelves off, after which the
		// right door opens its own storage.
		Engine.Tap(ScreenOf(left));
		Assert.False(leftShelf.enabled || rightShelf.enabled);
		Engine.Run(1.1f);
		Engine.Tap(ScreenOf(right));
		Assert.True(rightShelf.enabled);
		Assert.False(leftShelf.enabled);
		Assert.Empty(errors);
	}

	[Fact]
	public void GarbageTurnsUpInTheGardenOneAtATimeAndComesBackOnlyAfterItIsTrashed()
	{
		LocationGarbageDispatcher dispatcher = null;
		TrashBin bin = null;
		var (p, room) = Play(r => {
			Transform items = Items(r.second);
			// The dispatcher's one child is its drop spot, found later with GetChild(0), and each
			// garbage item gets a ReturnToGarbageDispatcher.
			dispatcher = Add<LocationGarbageDispatcher>(Obj("Garbage", r.second.transform), d => {
				d.location = r.second;
				Obj("Spot", d.transform, new Vector3(-1f, 1f, 10f));
				d.garbageObjects = new[] { BuildItem("Can", items, Vector3.zero, true), BuildItem("Peel", items, Vector3.zero, true) };
				foreach (Interactable g in d.garbageObjects) Add<ReturnToGarbageDispatcher>(g.gameObject);
			});
			var entered = new UnityEvent();
			// Entering the garden raises this event, which asks the dispatcher whether to put
			// garbage out.
			entered.AddListener(dispatcher.CheckIfShouldDispatchGarbage);
			r.second.locationEvents = new[] { entered };
			bin = BuildTrashBin("Bin", items, new Vector3(2f, 0.8f, 10f));
		});
		// A fixed seed makes the number of visits before garbage appears the same on every run.
		Random.InitState(3);
		Interactable[] Out() => dispatcher.garbageObjects.Where(g => g.gameObject.activeSelf).ToArray();
		// Enters the garden (coming back from the classroom in between), until garbage is out if untilOut.
		void Visit(int times, bool untilOut) {
			// When untilOut is set the loop stops as soon as garbage is out; if the camera is
			// already in the garden it goes back to the classroom first, so every pass is a new
			// entry.
			for (int i = 0; i < times && !(untilOut && Out().Length > 0); i++) {
				if (room.controller.actualLocation == room.second) { Engine.Tap(ScreenOf(room.toFirst)); Engine.Run(1.5f); }
				Engine.Tap(ScreenOf(room.toSecond));
				Engine.Run(1.5f);
			}
		}
		Assert.Empty(Out());
		Visit(40, true);
		Assert.Single(Out());
		// The garbage that turned up sits at the dispatcher's spot.
		Near(dispatcher.transform.GetChild(0).position, Out()[0].transform.position);
		// Twelve more visits still leave just one piece out.
		Visit(12, false);
		Interactable garbage = Assert.Single(Out());

		// Dropping the garbage on the bin takes it away, and later visits can put garbage out
		// again.
		Hold(ScreenOf(garbage), ScreenOf(bin));
		Engine.PointerUp(ScreenOf(bin));
		Engine.Run(1.5f);
		Assert.Empty(Out());
		Visit(40, true);
		Assert.Single(Out());
		Assert.Empty(errors);
	}
}
