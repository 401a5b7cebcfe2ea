// The experiments and their tap hints, the laboratory, taking an item out of a pool.
using System.Linq;
using UnityEngine;
using Xunit;
using Example;
using static Example.SceneBuilder;
using static ExperimentScenes;
using static TestScenes;

/// <summary>
/// Each test builds a room, adds its pieces inside Engine.Build, drives the pointer and the clock,
/// and ends by checking that nothing was logged as an error.
/// </summary>
public class ExperimentTests : GameTest
{
	/// <summary>
	/// The player returned by PlayingRoom is not needed here; only the room's items group is passed
	/// on.
	/// </summary>
	Transform BuildInRoom()
	{
		var (p, room) = PlayingRoom();
		return Items(room);
	}

	[Fact]
	public void VolcanoHintAsksForSodaThenVinegarAndBothMakeItErupt()
	{
		Transform group = BuildInRoom();
		(Experiment1_Volcano volcano, Interactable soda, Interactable vinegar, TapReaction tap) v = default;
		Engine.Build(() => v = Volcano(group));
		// One step after building, before the first tap.
		Engine.Step();

		// A tap with nothing in the volcano shows only the soda hint with its clip; 2 s later the
		// hint has hidden again.
		Engine.Tap(ScreenOf(v.tap));
		Engine.Run(0.3f);
		Assert.True(Shown(v.volcano.sodaHint));
		Assert.True(Playing(v.volcano.sodaHint.hintClip));
		Assert.False(Shown(v.volcano.vinegarHint));
		Engine.Run(2f);
		Assert.False(Shown(v.volcano.sodaHint));

		Drop(v.soda, ScreenOf(v.volcano), 0.7f);
		Assert.True(Playing(v.volcano.ingredientClip));
		// After the soda, its particles run and the vinegar hint asks for the next ingredient, but
		// there is no eruption yet.
		Engine.Run(1.2f);
		Assert.True(v.volcano.sodaParticles.isPlaying);
		Assert.True(Shown(v.volcano.vinegarHint));
		Assert.False(v.volcano.volcanoEruptionParticles.isPlaying);

		// Vinegar starts the eruption and the explosion clip and stops the soda particles; 3 s
		// later the eruption has stopped too.
		Drop(v.vinegar, ScreenOf(v.volcano), 0.7f);
		Engine.Run(1.6f);
		Assert.True(v.volcano.volcanoEruptionParticles.isPlaying);
		Assert.True(Playing(v.volcano.explosionClip));
		Assert.False(v.volcano.sodaParticles.isPlaying);
		Engine.Run(3f);
		Assert.False(v.volcano.volcanoEruptionParticles.isPlaying);
		Assert.Empty(errors);
	}

	[Fact]
	public void BatteryLightsTheBulbSpinsTheWindmillAndLaunchesTheShuttle()
	{
		Transform group = BuildInRoom();
		Batteries b = null;
		Engine.Build(() => b = BatteryExperiments(group));
		Engine.Step();
		Assert.False(b.bulb.lightBulbLight.activeSelf);

		// Each battery goes to its own experiment: 0 to the bulb, 1 to the windmill, 2 to the
		// shuttle.
		Drop(b.batteries[0], ScreenOf(b.bulb));
		Drop(b.batteries[1], ScreenOf(b.windmill));
		Drop(b.batteries[2], ScreenOf(b.shuttle));
		Engine.Run(0.5f);
		Assert.True(b.bulb.lightBulbLight.activeSelf);
		// The helix must turn more than 5 degrees over five steps.
		Quaternion helix = b.windmill.windmillHelix.localRotation;
		Engine.Step(5);
		Assert.True(Quaternion.Angle(helix, b.windmill.windmillHelix.localRotation) > 5f);
		// Single fails unless exactly one sound kit source has the windmill clip, and that source
		// must loop.
		Assert.True(GameManager.instance.soundKit.GetComponents<AudioSource>().Single(s => s.clip == b.windmill.windmillClip).loop);
		// The animator must have been triggered exactly once, with LaunchShuttle.
		Assert.Equal(new[] { "LaunchShuttle" }, b.shuttle.spaceShuttleAnimator.triggerLog);
		Assert.True(b.shuttle.rocketParticles.isPlaying);
		Engine.Run(0.6f);
		Assert.True(Playing(b.shuttle.onShuttleLaunched));

		// Taking the batteries out switches the light off and stops the windmill.
		Drop(b.batteries[0], Floor);
		// Only the bulb and windmill batteries are taken out; the shuttle keeps its own.
		Drop(b.batteries[1], Floor);
		Engine.Run(0.2f);
		Assert.False(b.bulb.lightBulbLight.activeSelf);
		Assert.False(Playing(b.windmill.windmillClip));
		helix = b.windmill.windmillHelix.localRotation;
		Engine.Step(5);
		// Exact equality over five steps shows the helix has stopped, not just slowed.
		Assert.Equal(helix, b.windmill.windmillHelix.localRotation);
		Assert.Empty(errors);
	}

	[Fact]
	public void BatteryExperimentsShowTheirHintOnTapOnlyWithoutABattery()
	{
		Transform group = BuildInRoom();
		Batteries b = null;
		Engine.Build(() => b = BatteryExperiments(group));
		Engine.Step();

		foreach (Component tap in b.taps) Engine.Tap(ScreenOf(tap));
		Engine.Run(0.3f);
		Assert.All(b.hints, h => Assert.True(Shown(h)));
		Assert.All(b.hints, h => Assert.True(Playing(h.hintClip)));
		Engine.Run(2f);
		Assert.All(b.hints, h => Assert.False(Shown(h)));

		// The parent of each tap spot is its storage, so the battery is dropped on the experiment
		// itself.
		for (int i = 0; i < 3; i++) Drop(b.batteries[i], ScreenOf(b.taps[i].transform.parent));
		Engine.Run(5f);
		foreach (Component tap in b.taps) Engine.Tap(ScreenOf(tap));
		Engine.Run(0.3f);
		Assert.All(b.hints, h => Assert.False(Shown(h)));
		// With its battery in, a tap on the shuttle launches it again.
		Assert.Equal(2, b.shuttle.spaceShuttleAnimator.triggerLog.Count);
		Assert.Empty(errors);
	}

	[Fact]
	public void PlantedSeedWateredWithTheCanGrowsThePlant()
	{
		Transform group = BuildInRoom();
		(Experiment5_Plant plant, Interactable seed, Interactable can, Experiment5_TapHint tap) p = default;
		Engine.Build(() => p = Plant(group));
		Engine.Step();

		Engine.Tap(ScreenOf(p.tap));
		Engine.Run(0.3f);
		Assert.True(Shown(p.plant.seedHint));

		Drop(p.seed, ScreenOf(p.plant));
		Engine.Run(1.6f);
		// The stored seed becomes a child of the pot and sits at its position.
		Assert.Same(p.plant.transform, p.seed.transform.parent);
		Assert.True(Vector3.Distance(p.plant.transform.position, p.seed.transform.position) < 0.01f);
		Assert.True(Playing(p.plant.onSeedStoredClip));
		Assert.Equal(0.2f, p.plant.plantView.localScale.x, 2);
		Assert.True(Shown(p.plant.wateringCanHint));

		// While the can is held over the plant for 1 s it tilts to 45 degrees and the plant grows
		// from 0.2 to full scale.
		Hold(ScreenOf(p.can), ScreenOf(p.plant), 1f);
		Assert.Equal(45f, p.can.view.transform.localEulerAngles.z, 1);
		Assert.Equal(1f, p.plant.plantView.localScale.x, 2);
		Assert.True(Playing(p.plant.onPlantGrowClip));
		Engine.PointerUp(ScreenOf(p.plant));
		Engine.Run(0.3f);
		// Released, the can is level again within 0.3 s.
		Assert.Equal(0f, p.can.view.transform.localEulerAngles.z, 1);
		Assert.Empty(errors);
	}

	[Fact]
	public void BatteryAndGearTurnTheGearsAndTheHintsAskForWhatIsMissing()
	{
		Transform group = BuildInRoom();
		(Experiment6_GearEngine engine, ReceiverStorage batterySlot, ReceiverStorage gearSlot, Interactable battery, Interactable gear, Experiment6_TapHint tap) g = default;
		Engine.Build(() => g = GearEngine(group));
		Engine.Step();

		Engine.Tap(ScreenOf(g.tap));
		Engine.Run(0.3f);
		Assert.True(Shown(g.engine.batteryHint));
		Engine.Run(2f);

		// The battery alone brings up the gear hint, and the engine gear must not move at all over
		// five steps.
		Drop(g.battery, ScreenOf(g.batterySlot));
		Engine.Run(0.3f);
		Assert.True(Shown(g.engine.gearHint));
		Quaternion engineGear = g.engine.engineGear.localRotation;
		Engine.Step(5);
		Assert.Equal(engineGear, g.engine.engineGear.localRotation);

		Drop(g.gear, ScreenOf(g.gearSlot));
		Engine.Run(0.3f);
		Quaternion emptyGear = g.engine.emptyGear.localRotation;
		Engine.Step(5);
		// With both parts in, both gears turn and the engine clip loops on exactly one source.
		Assert.True(Quaternion.Angle(engineGear, g.engine.engineGear.localRotation) > 5f);
		Assert.True(Quaternion.Angle(emptyGear, g.engine.emptyGear.localRotation) > 3f);
		Assert.True(GameManager.instance.soundKit.GetComponents<AudioSource>().Single(s => s.clip == g.engine.experimentAudioClip).loop);

		// Taking the gear out stops the clip at once, and after a single step the empty gear is
		// back at Euler (0, -180, -30) within 0.1 degrees.
		Drop(g.gear, Floor);
		Engine.Step();
		Assert.False(Playing(g.engine.experimentAudioClip));
		Assert.True(Quaternion.Angle(Quaternion.Euler(0f, -180f, -30f), g.engine.emptyGear.localRotation) < 0.1f);
		Assert.Empty(errors);
	}

	[Fact]
	public void FlaskPouredInTheBeakerColoursItAndTheBurnerMakesItSteam()
	{
		Transform group = BuildInRoom();
		(LabBeakerStorableEvents beaker, Interactable flask, ReceiverStorage burner) lab = default;
		// Flask colour 3 is checked against liquid child 3 below.
		Engine.Build(() => lab = Laboratory(group, 3));
		Engine.Step();

		Drop(lab.flask, ScreenOf(lab.beaker), 0.3f, 0f);
		Assert.True(Playing(SceneSound.instance.OnLiquidRefill));
		// The active flags of the five liquids in child order; only index 3, the flask's colour,
		// may be on.
		bool[] liquids = Enumerable.Range(0, 5).Select(i => lab.beaker.contentGroup.GetChild(i).gameObject.activeSelf).ToArray();
		Assert.Equal(new[] { false, false, false, true, false }, liquids);
		Assert.Equal(new Color(1.0f, 0.33f, 0.74f), lab.beaker.steamParticles.main.startColor);

		// On the burner the beaker steams; dropped on the floor it stops with no time run.
		Drop(lab.beaker, ScreenOf(lab.burner));
		Engine.Run(0.3f);
		Assert.True(lab.beaker.steamParticles.isPlaying);
		Drop(lab.beaker, Floor);
		Assert.False(lab.beaker.steamParticles.isPlaying);
		Assert.Empty(errors);
	}

	[Fact]
	public void LabDisplayStartsOnARandomScreenAndATapShowsTheNextOne()
	{
		Transform group = BuildInRoom();
		LabDisplay display = null;
		Engine.Build(() => {
			Random.InitState(0); // the display picks screen 2: a tap must wrap to screen 0
			GameObject go = SceneBuilder.Obj("LabDisplay", group, new Vector3(4f, 4f, 10f));
			SceneBuilder.Box(go, new Vector3(1.6f, 1f, 0.2f));
			display = SceneBuilder.Add<LabDisplay>(go, d => d.displayScreens = new[] { SceneBuilder.Obj("Screen0", go.transform), SceneBuilder.Obj("Screen1", go.transform), SceneBuilder.Obj("Screen2", go.transform) });
		});
		Engine.Step();
		// Index of the one active screen; Single fails if none or more than one is active.
		int Visible() => System.Array.IndexOf(display.displayScreens, display.displayScreens.Single(s => s.activeSelf));
		int first = Visible();

		Engine.Tap(ScreenOf(display));
		// A tap moves one screen on, wrapping modulo 3, so 2 goes to 0.
		Assert.Equal((first + 1) % 3, Visible());
		Assert.True(Playing(SceneSound.instance.OnTapSound));
		// After 5.1 s with no tap the display has moved one more screen on.
		Engine.Run(5.1f);
		Assert.Equal((first + 2) % 3, Visible());
		Assert.Empty(errors);
	}

	[Fact]
	public void ThrownAwayItemGoesBackToThePoolAndIsDraggedOutOfIt()
	{
		var (p, room) = PlayingRoom();
		Transform group = Items(room), pool = null;
		Interactable cup = null;
		GameObject source = null;
		Engine.Build(() => {
			// The stack has a box to be touched and the pool as its child, and the pool component
			// takes items out of that pool.
			source = SceneBuilder.Obj("CupStack", group, new Vector3(-5f, -2f, 10f));
			SceneBuilder.Box(source, new Vector3(1f, 1f, 0.2f));
			pool = SceneBuilder.Obj("Pool", source.transform).transform;
			SceneBuilder.Add<GetInteractableFromPoolOnTouch>(source, g => g.pool = pool);
			cup = SceneBuilder.BuildItem("Cup", group, new Vector3(4f, -2f, 10f), true);
			SceneBuilder.Add<SetParentOnDisposeEvent>(cup.gameObject, s => s.parent = pool);
		});
		Engine.Step();
		// Thrown in the bin, the cup is switched off and parented to the pool by
		// SetParentOnDisposeEvent.
		Drop(cup, ScreenOf(room.trashBin), 0.5f);
		Engine.Run(1.5f);
		Assert.False(cup.gameObject.activeSelf);
		Assert.Same(pool, cup.transform.parent);

		Vector2 to = new Vector2(640f, 300f);
		// Holding on the stack takes the cup out of the pool: it is active again, back in the
		// items group and already dragging.
		Hold(ScreenOf(source.transform), to, 0.3f);
		Assert.True(cup.gameObject.activeSelf);
		Assert.Same(group, cup.transform.parent);
		Assert.True(cup.isDragging);
		// The cup shows 6% of the screen height above the finger, within 30 pixels.
		Assert.True(Vector2.Distance(to + new Vector2(0f, Screen.height * 0.06f), ScreenOf(cup)) < 30f);
		Engine.PointerUp(to);
		Assert.False(cup.isDragging);
		Assert.Equal(0, pool.childCount);
		Assert.Empty(errors);
	}
}
