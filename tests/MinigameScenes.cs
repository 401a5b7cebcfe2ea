// Scene builders for the minigame tests: robot, gachapon, conveyor, bus, kitchen, tool room, class board.
using UnityEngine;
using Example;
using static Example.SceneBuilder;
using static TestScenes;

public static class MinigameScenes
{
	/// <summary>
	/// Builds a square pen of four "Boundary" walls around a robot, whose view hierarchy is nested
	/// View &gt; Body &gt; Head &gt; Eyes.
	/// </summary>
	public static AI_Robot Robot(Transform parent, Vector3 pos, float wall)
	{
		GameObject area = Obj("RobotArea", parent, pos);
		// Wall i sits at forward turned by 90*i degrees about y, scaled by wall; with wall = 1.5
		// that gives (0,0,1.5), (1.5,0,0), (0,0,-1.5), (-1.5,0,0). Even walls run along x (2*wall
		// wide, 0.1 thick) and odd walls run along z, so the four boxes close a 3 by 3 square.
		for (int i = 0; i < 4; i++) {
			GameObject w = Obj("Wall" + i, area.transform, Quaternion.Euler(0f, 90f * i, 0f) * Vector3.forward * wall);
			w.tag = "Boundary";
			Box(w, i % 2 == 0 ? new Vector3(2f * wall, 1f, 0.1f) : new Vector3(0.1f, 1f, 2f * wall), true);
		}
		GameObject root = Obj("Robot", area.transform);
		Box(root, Vector3.one * 0.5f);
		// A kinematic rigidbody is not moved by gravity or collisions.
		Add<Rigidbody>(root, r => r.isKinematic = true);
		// Destinations hangs under the robot root, so Front (one unit ahead) and Back (half a unit
		// behind) move with the robot.
		Transform dest = Obj("Destinations", root.transform).transform;
		AI_Robot robot = Add<AI_Robot>(root, r => {
			r.Robot = Obj("View", root.transform).transform;
			r.RobotBody = Obj("Body", r.Robot).transform;
			r.RobotHead = Obj("Head", r.RobotBody).transform;
			r.RobotEyes = Obj("Eyes", r.RobotHead).transform;
			r.Destinations = dest;
			r.Front = Obj("Front", dest, Vector3.forward).transform;
			r.Back = Obj("Back", dest, Vector3.back * 0.5f).transform;
		});
		Clips(robot);
		return robot;
	}

	/// <summary>The crane machine (a layer-13 box that takes plushes back), its crane and `plushes` plushes inside.</summary>
	public static GachaponController Gachapon(Transform parent, Vector3 pos, LocationController location, int plushes)
	{
		GameObject root = Obj("Gachapon", parent, pos, 13);
		Box(root, new Vector3(1.6f, 2f, 1f));
		Add<GachaponPlushReceiver>(root);
		Transform group = Obj("Group", root.transform).transform;
		// The crane base starts 0.8 up and 0.9 toward -z inside the group, and both claws hang
		// under CraneMiddle, 0.15 below the base.
		Transform crane = Obj("CraneBase", group, new Vector3(0f, 0.8f, -0.9f)).transform;
		Transform middle = Obj("CraneMiddle", crane, new Vector3(0f, -0.15f, 0f)).transform;
		GachaponController g = Add<GachaponController>(root, c => {
			c.gachaponGroup = group;
			c.craneBase = crane;
			c.craneTube = Obj("CraneTube", crane).transform;
			c.craneMiddle = middle;
			c.craneLeftClaw = Obj("LeftClaw", middle).transform;
			c.craneRightClaw = Obj("RightClaw", middle).transform;
			c.plushViewGroup = Obj("PlushViews", group).transform;
			// The plush interactables are kept under root, apart from their views under group; the
			// crane test expects a returned plush back under this group and its view back under
			// plushViewGroup.
			c.plushInteractableGroup = Obj("Plushes", root.transform).transform;
		});
		Clips(g);
		// Views are spaced 0.4 apart in x starting at -0.2, so two plushes get views at x = -0.2
		// and 0.2; every interactable starts at the same spot below the machine.
		for (int i = 0; i < plushes; i++) {
			Transform view = Obj("PlushView" + i, g.plushViewGroup, new Vector3(0.4f * i - 0.2f, -0.6f, 0.2f)).transform;
			Interactable plush = Item("Plush" + i, g.plushInteractableGroup, new Vector3(0f, -1.6f, -0.5f));
			// Each plush is linked to its own view, the controller, and the location whose
			// interactables group the test expects a dropped plush to join.
			Add<GachaponPlush>(plush.gameObject, p => { p.gachaponController = g; p.cafeteriaController = location; p.plushView = view; });
		}
		return g;
	}

	public static SchoolBus Bus(Vector3 pos)
	{
		// Unlike the other builders, the bus has no parent, so pos is a world position; the bus
		// test starts it 40 units from the origin.
		GameObject root = Obj("SchoolBus", null, pos);
		SchoolBus bus = Add<SchoolBus>(root, b => {
			// car2 is created with no parent, so it is a separate root object rather than part of
			// the bus hierarchy.
			b.car2 = Obj("Car2").transform;
			// The door starts at x = -1.473, and the bus-stop test expects it at -1.75 once the
			// bus has stopped.
			b.BusDoor = Obj("BusDoor", root.transform, new Vector3(-1.473f, 0f, -0.75f)).transform;
		});
		// The character receiver sits at the bus centre and is linked back to the bus through
		// schoolBus.
		Receiver<SchoolBusCharacterReceiver>("CharacterReceiver", root.transform, Vector3.zero, 3f, r => r.schoolBus = bus);
		Clips(bus);
		return bus;
	}

	/// <summary>
	/// Adds a "Vessel" object under the item's child named View; the bottle and the shaker move
	/// this transform rather than the item itself.
	/// </summary>
	static Transform Vessel(Interactable item) => Obj("Vessel", item.transform.Find("View")).transform;

	public static OilVinegarTouchEvent Bottle(Transform parent, Vector3 pos)
	{
		Interactable item = Item("OilBottle", parent, pos);
		// The oil particles are a plain GameObject that is checked through activeSelf, whereas the
		// shaker below gets a particle system that is checked with isPlaying.
		return Add<OilVinegarTouchEvent>(item.gameObject, o => { o.vesselView = Vessel(item); o.particles = Obj("Oil", o.vesselView); o.dropRotataion = 30f; });
	}

	public static SaltPepperTouchEvent Shaker(Transform parent, Vector3 pos)
	{
		Interactable item = Item("SaltShaker", parent, pos);
		return Add<SaltPepperTouchEvent>(item.gameObject, s => {
			s.vesselView = Vessel(item);
			s.particles = Particles("Salt", s.vesselView);
		});
	}

	public static SqueezerDispenser Squeezer(Transform parent, Vector3 pos)
	{
		// The dispenser pours Orange, the same type as the single content of Cup, and
		// SqueezerDispenser is added to that same object.
		StaticDrinkDispenser d = Receiver<StaticDrinkDispenser>("Squeezer", parent, pos);
		d.dispenserDrinkType = DrinkType.Orange;
		SqueezerDispenser s = Add<SqueezerDispenser>(d.gameObject, q => {
			q.squeezerView = Obj("View", d.transform).transform;
			q.juiceParticles = Particles("Juice", d.transform);
		});
		Clips(s);
		return s;
	}

	public static DrinkableProperty Cup(Transform parent, Vector3 pos)
	{
		Interactable item = Item("Cup", parent, pos);
		// The one Juice object under the cup's View is both the Orange content object and the
		// cup's contentGroup.
		GameObject juice = Obj("Juice", item.transform.Find("View"));
		Add<DrinkablePropertyContent>(item.gameObject, c => c.drinkContents = new[] { new DrinkContent { contentObject = juice, contentType = DrinkType.Orange } });
		return Add<DrinkableProperty>(item.gameObject, d => d.contentGroup = juice.transform);
	}

	/// <summary>A wooden plank (disposable, storable) with its "BoardReceiver" child.</summary>
	public static BoardToolReceiver Plank(string name, Transform parent, Vector3 pos, Transform toyPool)
	{
		Interactable plank = Item(name, parent, pos, InteractableType.Generic, true);
		Storable(plank, StorableType.WoodPlank);
		// The receiver is a child of the plank item, so board.transform.parent is the plank; the
		// tool-room tests rely on this to find and check the plank.
		BoardToolReceiver board = Receiver<BoardToolReceiver>("BoardReceiver", plank.transform, Vector3.zero, 0.8f);
		board.woodToyPool = toyPool;
		Clips(board);
		return board;
	}

	public static Transform ToyPool(Transform parent, int count)
	{
		// The pool sits 20 units below its parent and 10 units toward +z; its toys are storable as
		// WoodPlank, so a bench that holds a plank can also hold the toy that replaces it.
		Transform pool = Add<WoodToyPool>(Obj("WoodToyPool", parent, new Vector3(0f, -20f, 10f))).transform;
		for (int i = 0; i < count; i++) Storable(Item("WoodToy" + i, pool, Vector3.zero), StorableType.WoodPlank);
		return pool;
	}

	public static WoodBox PlankBox(Transform parent, Vector3 pos)
	{
		ReceiverStorage storage = Storage("WoodBox", parent, pos, StorableType.WoodPlank, 2);
		// The plank stack starts hidden; the wood box test expects it to be shown while at least
		// one plank is stored.
		GameObject stack = Obj("PlankStack", storage.transform);
		stack.SetActive(false);
		return Add<WoodBox>(storage.gameObject, w => w.plankView = stack);
	}

	public static CapturePainting Painting(Transform parent, Vector3 pos)
	{
		CanvasReceiver canvas = Receiver<CanvasReceiver>("Canvas", parent, pos);
		return Add<CapturePainting>(canvas.gameObject, c => {
			// The camera and the renderer are children of the canvas receiver; the painting test
			// reads the captured texture from this renderer's material.
			c.artCamera = Add<Camera>(Obj("ArtCamera", canvas.transform));
			c.renterer = Add<MeshRenderer>(Obj("Painting", canvas.transform));
		});
	}

	/// <summary>The column: a storage and a character captor at the same place, and the art camera they move.</summary>
	public static (ColumnStorageEvents storage, ColumnCharacterCaptorEvents captor) Column(Transform parent, Vector3 pos)
	{
		// The art camera is only a transform, placed 3 units toward -z from pos; both event
		// components move this one transform.
		Transform cam = Obj("ArtCamera", parent, pos + Vector3.back * 3f).transform;
		ReceiverStorage storage = Storage("ColumnStorage", parent, pos, StorableType.Both);
		CharacterCaptor captor = Receiver<CharacterCaptor>("ColumnCaptor", parent, pos, 1.6f);
		GameObject touch = Obj("CaptorTouchDetector", captor.transform, 8);
		Box(touch, Vector3.one * 0.5f);
		Add<CharacterCaptorTouchDetector>(touch);
		// A single spot for an idle teen, 0.8 below and 0.8 toward -z of the captor, which is also
		// the parent of a captured character.
		captor.characterSpots = new[] { Spot(CharacterAge.Teen, CharacterState.Idle, new Vector3(0f, -0.8f, -0.8f)) };
		captor.transformParentWhenCaptured = captor.transform;
		// Each event component is given the other's collider: the storage holds the captor's
		// collider and the captor holds the storage's, and the column test expects the other
		// side's collider to be disabled while one side is in use.
		var s = Add<ColumnStorageEvents>(storage.gameObject, e => {
			e.artCamera = cam;
			e.artCameraPosition = new Vector3(0f, 1f, -2f);
			e.characterCaptorCollider = captor.GetComponent<Collider>();
		});
		var c = Add<ColumnCharacterCaptorEvents>(captor.gameObject, e => {
			e.artCamera = cam;
			e.artCameraPositionTeen = new Vector3(0f, 1.5f, -2.5f);
			e.artCameraPositionAdult = new Vector3(0f, 2f, -3f);
			e.storageCollider = storage.GetComponent<Collider>();
		});
		return (s, c);
	}

	public static ClassBoardReceiver ClassBoard(Transform parent, Vector3 pos)
	{
		ClassBoardReceiver board = Receiver<ClassBoardReceiver>("ClassBoard", parent, pos, 1.6f);
		// There are exactly three boards; the class board test expects index 1 or 2 to be shown
		// first and index 0 after erasing.
		board.boards = new GameObject[3];
		for (int i = 0; i < 3; i++) board.boards[i] = Obj("Board" + i, board.transform);
		return board;
	}
}
