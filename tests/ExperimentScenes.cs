// Scene builders for the experiments, the laboratory and the item pool. They stand in the first room,
// receivers in a row at y = 4 and the items to drag in a row at y = -2, 10 units in front of the camera.
using UnityEngine;
using Example;
using static Example.SceneBuilder;
using static TestScenes;

/// <summary>
/// Builders that the tests call inside Engine.Build; each returns a tuple or holder with the parts
/// a test must drive or check, so no test has to look objects up by name.
/// </summary>
public static class ExperimentScenes
{
	/// <summary>
	/// The hint object sits 1.5 units above its parent and gets its own clip named after the hint,
	/// so a test can check with Playing that this particular hint spoke.
	/// </summary>
	public static ExperimentHint Hint(string name, Transform parent) =>
		Add<ExperimentHint>(Obj(name, parent, new Vector3(0f, 1.5f, 0f)), h => h.hintClip = new AudioClip(name, 0.5f));

	/// <summary>The spot above an experiment that the player taps for a hint.</summary>
	public static T Tap<T>(Transform parent, System.Action<T> init = null) where T : Component
	{
		// The tap spot sits 1.4 up and 0.6 nearer the camera than its parent, so a screen tap
		// lands on it before the experiment behind it.
		GameObject go = Obj("Tap", parent, new Vector3(0f, 1.4f, -0.6f));
		Box(go, new Vector3(1f, 0.6f, 0.2f));
		return Add<T>(go, init);
	}

	/// <summary>
	/// A hint counts as shown only once its x scale is past 0.99, so a hint still growing or
	/// shrinking counts as hidden.
	/// </summary>
	public static bool Shown(ExperimentHint hint) => hint.transform.localScale.x > 0.99f;

	/// <summary>An empty spot on the floor, low in the middle of the screen.</summary>
	public static readonly Vector2 Floor = new Vector2(640f, 150f);

	// ---------------------------------------------------------------- the experiments

	public static (Experiment1_Volcano volcano, Interactable soda, Interactable vinegar, TapReaction tap) Volcano(Transform parent)
	{
		var v = Receiver<Experiment1_Volcano>("Volcano", parent, new Vector3(-3f, 4f, 10f), 1.6f);
		v.volcanoView = Obj("View", v.transform).transform;
		v.sodaParticles = Particles("SodaParticles", v.transform);
		v.vinegarParticles = Particles("VinegarParticles", v.transform);
		v.volcanoEruptionParticles = Particles("EruptionParticles", v.transform);
		v.sodaHint = Hint("SodaHint", v.transform);
		v.vinegarHint = Hint("VinegarHint", v.transform);
		Clips(v, 2f);
		// The TapReaction and the Experiment1_TapHint share one object, and the hint is pointed at
		// this volcano so it can ask for what the volcano still lacks.
		TapReaction tap = Tap<TapReaction>(v.transform);
		Add<Experiment1_TapHint>(tap.gameObject, t => t.volcano = v);
		// Soda at x -5 and vinegar at x -1 are typed apart by InteractableType; the volcano test
		// drops soda first and vinegar second.
		Interactable soda = Item("Soda", parent, new Vector3(-5f, -2f, 10f), InteractableType.VolcanoSoda);
		Add<Experiment1_Soda>(soda.gameObject);
		Interactable vinegar = Item("Vinegar", parent, new Vector3(-1f, -2f, 10f), InteractableType.VolcanoVinegar);
		Add<Experiment1_Vinegar>(vinegar.gameObject);
		return (v, soda, vinegar, tap);
	}

	/// <summary>
	/// Index 0 is the bulb, 1 the windmill and 2 the shuttle in all three arrays; taps is typed
	/// Component because each tap hint is a different class.
	/// </summary>
	public class Batteries
	{
		public Experiment2_LightBulb bulb; public Experiment3_Windmill windmill; public Experiment4_SpaceShuttle shuttle;
		public Interactable[] batteries = new Interactable[3];
		public ExperimentHint[] hints = new ExperimentHint[3];
		public Component[] taps = new Component[3];
	}

	/// <summary>The light bulb, the windmill and the space shuttle, each a battery storage with its tap hint, and three batteries.</summary>
	public static Batteries BatteryExperiments(Transform parent)
	{
		var b = new Batteries();
		ReceiverStorage[] s = new ReceiverStorage[3];
		// Storages stand at x -4, 0 and 4 and their batteries at -5, -1 and 3, one unit left of
		// each; i = 2 gives "Experiment4" at x 4 with its battery at x 3.
		for (int i = 0; i < 3; i++) {
			s[i] = Storage("Experiment" + (i + 2), parent, new Vector3(-4f + 4f * i, 4f, 10f), StorableType.LaboratoryBattery, size: 1.6f);
			// The assignment inside the call stores the new battery in the array and also hands it
			// to Storable as a LaboratoryBattery, the type each storage accepts.
			Storable(b.batteries[i] = Item("Battery" + i, parent, new Vector3(-5f + 4f * i, -2f, 10f)), StorableType.LaboratoryBattery);
			b.hints[i] = Hint("Hint", s[i].transform);
		}
		// Each experiment component goes on its storage object, so one object both holds the
		// battery and reacts to it; the bulb's light is a plain child object that the test reads
		// with activeSelf.
		b.bulb = Add<Experiment2_LightBulb>(s[0].gameObject, l => l.lightBulbLight = Obj("Light", s[0].transform));
		b.windmill = Add<Experiment3_Windmill>(s[1].gameObject, w => w.windmillHelix = Obj("Helix", s[1].transform).transform);
		b.shuttle = Add<Experiment4_SpaceShuttle>(s[2].gameObject, sh => {
			sh.spaceShuttleAnimator = Add<Animator>(Obj("Shuttle", s[2].transform));
			sh.rocketParticles = Particles("RocketParticles", s[2].transform);
		});
		// Only the windmill and the shuttle get clips here; the bulb gets none.
		Clips(b.windmill, 2f);
		Clips(b.shuttle, 2f);
		// Each tap is cast back to its own class to set its experiment, because the array only
		// knows Component.
		b.taps[0] = Tap<Experiment2_TapHint>(s[0].transform);
		((Experiment2_TapHint)b.taps[0]).lightBulb = b.bulb;
		b.taps[1] = Tap<Experiment3_TapHint>(s[1].transform);
		((Experiment3_TapHint)b.taps[1]).windmill = b.windmill;
		b.taps[2] = Tap<Experiment4_TapHint>(s[2].transform);
		((Experiment4_TapHint)b.taps[2]).spaceShuttle = b.shuttle;
		// Set writes the field named "experimentHint" by name, giving tap i the hint built under
		// storage i.
		for (int i = 0; i < 3; i++) Set(b.taps[i], "experimentHint", b.hints[i]);
		return b;
	}

	public static (Experiment5_Plant plant, Interactable seed, Interactable can, Experiment5_TapHint tap) Plant(Transform parent)
	{
		// The pot is the receiver for the seed; the watering can is handled through the
		// WateringCan component, not through an item type the pot stores.
		var p = Receiver<Experiment5_Plant>("Pot", parent, new Vector3(-2f, 4f, 10f), 1.6f);
		p.potView = Obj("PotView", p.transform).transform;
		p.plantView = Obj("PlantView", p.transform).transform;
		p.seedHint = Hint("SeedHint", p.transform);
		p.wateringCanHint = Hint("WateringCanHint", p.transform);
		Clips(p, 2f);
		Interactable seed = Item("Seed", parent, new Vector3(-4f, -2f, 10f), InteractableType.PlantSeed);
		// The can sits lower, at y -2.5, than the seed row at -2.
		Interactable can = Item("WateringCan", parent, new Vector3(0f, -2.5f, 10f), InteractableType.WateringCan);
		Add<WateringCan>(can.gameObject);
		// The tap hint is built last, inside the return, and pointed at this plant.
		return (p, seed, can, Tap<Experiment5_TapHint>(p.transform, t => t.plantExperiment = p));
	}

	public static (Experiment6_GearEngine engine, ReceiverStorage batterySlot, ReceiverStorage gearSlot, Interactable battery, Interactable gear, Experiment6_TapHint tap) GearEngine(Transform parent)
	{
		// The engine itself is no receiver; items go into the two slots at x -3 and 3, and the
		// events components below pass each slot's changes on to the engine.
		var e = Add<Experiment6_GearEngine>(Obj("GearEngine", parent, new Vector3(0f, 4f, 10f)));
		e.engineGear = Obj("EngineGear", e.transform).transform;
		e.emptyGear = Obj("EmptyGear", e.transform).transform;
		e.batteryHint = Hint("BatteryHint", e.transform);
		e.gearHint = Hint("GearHint", e.transform);
		Clips(e, 2f);
		ReceiverStorage batterySlot = Storage("BatterySlot", parent, new Vector3(-3f, 4f, 10f), StorableType.LaboratoryBattery, size: 1.6f);
		Add<Experiment6_BatteryStorageEvents>(batterySlot.gameObject, s => s.gearEngine = e);
		ReceiverStorage gearSlot = Storage("GearSlot", parent, new Vector3(3f, 4f, 10f), StorableType.LaboratoryGear, size: 1.6f);
		Add<Experiment6_GearStorageEvents>(gearSlot.gameObject, s => s.gearEngine = e);
		// The battery is at x -4 under the battery slot and the gear at x 4 under the gear slot.
		Interactable battery = Item("Battery", parent, new Vector3(-4f, -2f, 10f)), gear = Item("Gear", parent, new Vector3(4f, -2f, 10f));
		Storable(battery, StorableType.LaboratoryBattery);
		Storable(gear, StorableType.LaboratoryGear);
		return (e, batterySlot, gearSlot, battery, gear, Tap<Experiment6_TapHint>(e.transform, t => t.gearEngine = e));
	}

	/// <summary>A beaker (liquid colours 0-4 in its content group, steam, a flask receiver), a flask and a burner.</summary>
	public static (LabBeakerStorableEvents beaker, Interactable flask, ReceiverStorage burner) Laboratory(Transform parent, int flasketColor)
	{
		Interactable beakerItem = Item("Beaker", parent, new Vector3(-3f, -2f, 10f));
		// A LaboratoryBeaker storable, the same type the burner storage takes at the end of this
		// method.
		Storable(beakerItem, StorableType.LaboratoryBeaker);
		var beaker = Add<LabBeakerStorableEvents>(beakerItem.gameObject, b => {
			b.steamParticles = Particles("Steam", beakerItem.transform);
			b.contentGroup = Obj("Content", beakerItem.transform).transform;
			// Five liquid children, one per flask colour index; the test with colour 3 expects
			// child 3 alone to be active.
			for (int i = 0; i < 5; i++) Obj("Liquid" + i, b.contentGroup);
		});
		// The flask receiver is a child at the beaker's centre, so a flask dropped on the beaker
		// lands on it, and it is linked back to the beaker it fills.
		Receiver<LabBeakerFlasketReceiver>("FlasketReceiver", beakerItem.transform, Vector3.zero, 1.6f).beaker = beaker;
		Interactable flask = Item("Flask", parent, new Vector3(1f, -2.5f, 10f), InteractableType.LabColoredFlasket);
		Add<LabFlask>(flask.gameObject, f => f.flasketColor = flasketColor);
		// The burner stands at x -3 on the receiver row, straight above the beaker.
		return (beaker, flask, Storage("Burner", parent, new Vector3(-3f, 4f, 10f), StorableType.LaboratoryBeaker, size: 1.6f));
	}
}
