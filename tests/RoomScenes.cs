// Scene builders for the room tests: the small room with extra props built into its scene, and a few lookups.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Example;
using static Example.SceneBuilder;
using static TestScenes;

/// <summary>
/// Builders here compose TestScenes and SceneBuilder helpers, so each test can add its own props to
/// the small room before it starts.
/// </summary>
public static class RoomScenes
{
	// The persistent objects and the small room (plus what extra builds into the room's scene), in Playing with the ambiance on.
	public static (Persistent p, Room room) Play(Action<Room> extra = null) => PlayingRoom(extra, true);

	// A tappable prop: an object with a box collider and the component T.
	public static T Prop<T>(string name, Transform parent, Vector3 localPosition, Action<T> init = null) where T : Component
	{
		GameObject go = Obj(name, parent, localPosition);
		// The collider is what a tap hits; without it ScreenOf taps on the prop would reach
		// nothing.
		Box(go, new Vector3(1f, 1f, 0.5f));
		return Add(go, init);
	}

	// Fills every empty public Transform / GameObject field of target with a child named after the field
	// (GameObjects get a collider), and every empty AudioClip field with a clip.
	public static void Parts(Component target)
	{
		foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			// A field counts as empty when it is null or holds a Unity object that compares equal
			// to null, so both cases get a fresh child.
			if (f.GetValue(target) != null && !f.GetValue(target).Equals(null)) continue;
			if (f.FieldType == typeof(Transform)) f.SetValue(target, Obj(f.Name, target.transform).transform);
			else if (f.FieldType == typeof(GameObject)) {
				GameObject go = Obj(f.Name, target.transform);
				Box(go, Vector3.one);
				f.SetValue(target, go);
			}
		}
		// Fields of other types are left alone here; AudioClip fields are filled by Clips.
		Clips(target);
	}

	/// <summary>
	/// Takes the last source in component order that holds clip; null when none does, so callers
	/// reading .loop need the clip to have been played.
	/// </summary>
	public static AudioSource SourceOf(AudioClip clip) =>
		GameManager.instance.soundKit.GetComponents<AudioSource>().LastOrDefault(s => s.clip == clip);

	// A location named name (the name picks the room-state selector) with its state component T filled with parts,
	// reached from the first location by an arrow at arrowAt.
	public static T StateRoom<T>(Room r, string name, Vector3 origin, Vector3 arrowAt) where T : Component
	{
		LocationController l = BuildLocation(name, 5, origin);
		T state = Add<T>(l.gameObject);
		Parts(state);
		// The arrow is parented to the first location under "To" + name, which is how tests find
		// it with Find.
		BuildLocationChangeButton("To" + name, r.first.transform, arrowAt, l);
		return state;
	}
}

/// <summary>
/// References the restroom tests reach into after Build returns.
/// </summary>
public class Restroom
{
	public RestroomToilet toilet;
	public Collider openDoors, inside, bowl;
	public CharacterCaptor seat;
	public RestroomTap faucet;
	public ToiletPaperDispenser dispenser;
	public Interactable paper;
}

public static class RestroomScene
{
	// A restroom on the right of the location: toilet (doors, bowl receiver, seat captor), faucet, puddle, paper dispenser.
	public static Restroom Build(Transform parent)
	{
		var r = new Restroom();
		// The puddle is built first because the toilet and the faucet both point at this one
		// puddle.
		RestroomPuddle puddle = Add<RestroomPuddle>(Obj("Puddle", parent), pd => pd.puddleView = Obj("PuddleView", pd.transform).transform);
		r.toilet = RoomScenes.Prop<RestroomToilet>("Toilet", parent, new Vector3(6f, 3f, 10f), t => {
			t.leftDoorView = Obj("LeftDoor", t.transform).transform;
			t.rightDoorView = Obj("RightDoor", t.transform).transform;
			t.edgeDoorRotation = -100f;
			t.centralDoorRotation = 80f;
			r.openDoors = Box(Obj("OpenDoors", t.transform, new Vector3(0f, 0f, -0.3f)), new Vector3(1.4f, 1f, 0.2f));
			r.inside = Box(Obj("Inside", t.transform), new Vector3(0.2f, 0.2f, 0.2f));
			r.bowl = Box(Obj("Bowl", t.transform, new Vector3(0f, -1.2f, 0f), 13), Vector3.one);
			t.collidersToDeactivate = new[] { r.inside };
			t.doorsOpenedColliders = new[] { r.openDoors };
			// The toilet's own collider is its closed-doors collider, so it is expected disabled
			// while the doors are open.
			t.doorsClosedColliders = new Collider[] { t.GetComponent<BoxCollider>() };
			t.disposableReceiver = r.bowl;
			t.puddle = puddle;
			Clips(t);
		});
		GameObject seat = Obj("Seat", parent, new Vector3(4.5f, 1.2f, 10f), 13);
		Box(seat, new Vector3(1f, 1.6f, 1f));
		Add<RestroomToiletCharacterCaptorEvents>(seat, e => e.toilet = r.toilet);
		GameObject seatTouch = Obj("SeatTouch", seat.transform);
		Box(seatTouch, Vector3.one);
		Add<CharacterCaptorTouchDetector>(seatTouch);
		// Parenting to the seat is what the test checks to confirm a captured character.
		r.seat = Add<CharacterCaptor>(seat, c => { c.characterSpots = new[] { Spot(CharacterAge.Teen, CharacterState.Seated) }; c.transformParentWhenCaptured = seat.transform; });
		r.faucet = RoomScenes.Prop<RestroomTap>("Faucet", parent, new Vector3(6f, 5.5f, 10f), f => {
			f.faucetView = Obj("FaucetView", f.transform).transform;
			f.waterParticles = Particles("Water", f.transform);
			f.puddle = puddle;
			Clips(f);
		});
		r.dispenser = RoomScenes.Prop<ToiletPaperDispenser>("Dispenser", parent, new Vector3(8.5f, 4f, 10f), d => {
			d.paperRollView = Obj("Roll", d.transform);
			d.paperGroup = Obj("Papers", d.transform).transform;
			// The paper starts under paperGroup; the flush test expects it back there afterwards.
			r.paper = BuildItem("ToiletPaper", d.paperGroup, Vector3.zero, true);
			r.paper.interactableType = InteractableType.ToiletPaper;
		});
		// Added last because the bowl's receiver needs the dispenser, which only exists from this
		// point on.
		Add<ToiletDisposableReceiver>(r.bowl.gameObject, b => b.paperDispenser = r.dispenser);
		return r;
	}
}
