// Helpers shared by the tests and their scene builders: the playing room, items, storages, sounds, finger moves.
using System;
using System.Linq;
using UnityEngine;
using Example;
using ZenraNia;
using static Example.SceneBuilder;

public static class TestScenes
{
	/// <summary>The persistent objects and the small room (plus what `extra` builds into the room's scene), in Playing state, with the ambiance on if asked.</summary>
	public static (Persistent p, Room room) PlayingRoom(Action<Room> extra = null, bool ambiance = false)
	{
		Persistent p = null;
		Room room = null;
		Engine.Build(() => p = BuildPersistent());
		// The persistent objects and the room are built in separate Build calls.
		Engine.Build(() => { room = BuildRoom(); extra?.Invoke(room); });
		// One step lets the new objects start before the state is set.
		Engine.Step();
		// Scenes built here skip the intro, so the Playing state is set directly.
		p.gameManager.SetGameState(GameState.Playing);
		if (ambiance) StartAmbiance();
		Engine.Run(0.5f);
		return (p, room);
	}

	/// <summary>What the intro does for the ambiance (Introduction.ShowIntroduction), for scenes without the intro.</summary>
	public static void StartAmbiance()
	{
		SceneSound.instance.ambianceSource = GameManager.instance.soundKit.PlayClip(SceneSound.instance.backgroundAmbiance, SoundKitChannel.MUSIC_CHANNEL);
		SceneSound.instance.ambianceSource.loop = true;
		// Starts silent, as the intro leaves it.
		SceneSound.instance.ambianceSource.volume = 0f;
	}

	public static T Add<T>(Component c, Action<T> init = null) where T : Component => SceneBuilder.Add(c.gameObject, init);

	public static Interactable Item(string name, Transform parent, Vector3 pos, InteractableType type = InteractableType.Generic, bool disposable = false)
	{
		Interactable item = BuildItem(name, parent, pos, disposable);
		item.interactableType = type;
		return item;
	}

	public static StorableProperty Storable(Interactable item, StorableType type = StorableType.Both, StorableSize size = StorableSize.Medium, bool exclusive = false) =>
		Add<StorableProperty>(item, s => { s.storableType = type; s.size = size; s.exclusive = exclusive; });

	/// <summary>A storage with medium slots just in front of its box, so a stored item can be dragged out again.</summary>
	public static ReceiverStorage Storage(string name, Transform parent, Vector3 pos, StorableType type, int slots = 1, float size = 1f)
	{
		ReceiverStorage storage = Receiver<ReceiverStorage>(name, parent, pos, size);
		storage.storageType = type;
		// An empty array, so the storage starts with nothing stored.
		storage.interactablesStoredOnStart = new StorableProperty[0];
		storage.destinationMedium = Obj("Medium", storage.transform).transform;
		// Slots are 0.6 apart along x and 0.2 in front of the box; for size 1 they sit at z =
		// -0.7.
		for (int i = 0; i < slots; i++) Obj("Slot" + i, storage.destinationMedium, new Vector3(0.6f * i, 0f, -0.2f - size / 2f));
		return storage;
	}

	/// <summary>How many of the SoundKit's sources play the clip.</summary>
	public static int Plays(AudioClip clip) =>
		GameManager.instance.soundKit.GetComponents<AudioSource>().Count(s => s.isPlaying && s.clip == clip);

	public static bool Playing(AudioClip clip) => Plays(clip) > 0;

	// ---------------------------------------------------------------- the finger

	/// <summary>Where to hold the finger so the dragged item's centre lies over `target` (Interactable lifts it by 6% of the screen).</summary>
	public static Vector2 Over(Component target) => Over(target.transform.position);

	/// <summary>
	/// Lower by 6% of the screen height; on a 1000 px tall screen that is 60 px.
	/// </summary>
	public static Vector2 Over(Vector3 world) => (Vector2)Camera.main.WorldToScreenPoint(world) - new Vector2(0f, Screen.height * 0.06f);

	/// <summary>Presses at `from`, then moves the finger to `to` and holds it there (see Move).</summary>
	public static void Hold(Vector2 from, Vector2 to, float hold = 0.5f)
	{
		Engine.PointerDown(from);
		Move(from, to, hold);
	}

	/// <summary>
	/// Moves the pressed finger from `from` to `to` in 20 frames, lets it tremble there for 10 frames as a finger does
	/// (receivers are looked for on moves only) while the item catches up, then holds it still for `hold` seconds.
	/// </summary>
	public static void Move(Vector2 from, Vector2 to, float hold = 0.5f)
	{
		// Lerp clamps t at 1 after frame 20; from then on x shifts by 1 px on odd frames only, so
		// each move is a real change.
		for (int i = 1; i <= 30; i++) Engine.PointerMove(Vector2.Lerp(from, to, i / 20f) + new Vector2(i > 20 ? i % 2 : 0, 0f));
		Engine.Run(hold);
	}

	/// <summary>Drags the item to `to`, holds it there `hold` seconds, lets it go and waits `settle` seconds for it to land.</summary>
	public static void Drop(Component item, Vector2 to, float hold = 0.5f, float settle = 0.6f)
	{
		Hold(ScreenOf(item.transform), to, hold);
		Engine.PointerUp(to);
		Engine.Run(settle);
	}
}
