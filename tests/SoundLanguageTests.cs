// Sound preferences and the speaker, the language, particle effects.
using UnityEngine;
using Xunit;
using Example;
using ZenraNia;
using static Example.SceneBuilder;
using static RoomScenes;
using static TestScenes;

public class SoundLanguageTests : GameTest
{
	[Fact]
	public void TappingTheSpeakerMutesTheMusicAndStopsItsDanceThenBringsThemBack()
	{
		Speaker speaker = null;
		// The speaker gets a view child and a Notes particle system; the particles playing at
		// start means its dance is on while music plays.
		var (p, room) = Play(r => speaker = Prop<Speaker>("Speaker", Items(r), new Vector3(1f, 2.5f, 10f), s => {
			s.speakerView = Obj("View", s.transform).transform;
			s.particles = Add<ParticleSystem>(Obj("Notes", s.transform));
		}));
		AudioSource music = p.sceneSound.ambianceSource;
		Assert.True(speaker.particles.isPlaying);

		// The first tap turns the music preference off and stores it, mutes the ambiance and plays
		// the tap sound. It also stops the notes, leaves the view at scale one and activates the
		// first tap particle.
		Engine.Tap(ScreenOf(speaker));
		Engine.Run(0.6f);
		Assert.False(p.gameManager.soundKit.GetMusicPreference());
		Assert.Equal("False", PlayerPrefs.GetString("MusicPreference"));
		Assert.True(music.mute);
		Assert.True(Playing(p.sceneSound.OnTapSound));
		Assert.False(speaker.particles.isPlaying);
		Assert.Equal(Vector3.one, speaker.speakerView.localScale);
		Assert.True(p.effects.TapParticles.transform.GetChild(0).gameObject.activeSelf);

		// The second tap undoes it all: the ambiance unmutes, the notes play and the view scales
		// away from one again.
		Engine.Tap(ScreenOf(speaker));
		Engine.Run(0.4f);
		Assert.False(music.mute);
		Assert.True(speaker.particles.isPlaying);
		Assert.NotEqual(Vector3.one, speaker.speakerView.localScale);
		Assert.Empty(errors);
	}

	[Fact]
	public void SoundOffMutesEffectsAndVoicesNotMusicAndIsKeptForTheNextLaunch()
	{
		var (p, _) = Play();
		SoundKit kit = p.gameManager.soundKit;
		// The effect and the voice play on separate sources. The effect loops so that it is still
		// playing when muted.
		AudioSource sfx = kit.PlayClip(new AudioClip("sfx", 5f));
		sfx.loop = true;
		AudioSource voice = kit.PlayClip(new AudioClip("voice", 5f), SoundKitChannel.VOICE_CHANNEL);
		Assert.NotSame(sfx, voice);
		Engine.Run(0.2f);

		// The sound toggle mutes effect and voice sources but not the music ambiance. A clip
		// started while sound is off starts muted, and the muted looping source keeps playing.
		kit.ToggleSoundPreference();
		Assert.True(sfx.mute && voice.mute);
		Assert.False(p.sceneSound.ambianceSource.mute);
		Assert.True(kit.PlayClip(new AudioClip("tap", 1f)).mute);
		Assert.True(sfx.isPlaying);

		SoundKit nextLaunch = null;
		// A fresh SoundKit reads the stored preferences, as on the next launch: sound off, music
		// left on.
		Engine.Build(() => nextLaunch = Add<SoundKit>(Obj("NextLaunch")));
		Assert.False(nextLaunch.GetSoundPreference());
		Assert.True(nextLaunch.GetMusicPreference());

		kit.ToggleSoundPreference();
		Assert.False(sfx.mute || voice.mute);
		Assert.Equal("True", PlayerPrefs.GetString("SoundPreference"));
		Assert.Empty(errors);
	}

	[Fact]
	public void LanguageComesFromTheDeviceCyclesAndIsKeptAndTheGateSpeaksIt()
	{
		// The device language picks the starting language, so the gate's instructions come out in
		// Portuguese.
		Application.systemLanguage = SystemLanguage.Portuguese;
		var (p, _) = Play();
		p.gameUIManager.OnTapOnParentalControlButton();
		Engine.Run(0.5f);
		Assert.Contains("Toque o cadeado", p.parentalGate.instructionsLabel.text);
		ParentalControl control = p.parentalControl;
		control.Show();
		Engine.Run(0.5f);

		control.OnContactButtonTap();
		// For Portuguese the contact link carries lang=br, and the language is stored by name.
		Assert.EndsWith("support?lang=br", Application.openedURLs[^1]);
		Assert.Equal("Portuguese", PlayerPrefs.GetString("LanguagePreference"));

		// The next language gives a contact link with no lang parameter. One more tap reaches
		// Spanish, which the gate then uses.
		control.OnTapLanguageButton();
		control.OnContactButtonTap();
		Assert.EndsWith("support", Application.openedURLs[^1]);
		control.OnTapLanguageButton();
		p.gameUIManager.OnTapOnParentalControlButton();
		Engine.Run(0.5f);
		Assert.Contains("Pulsa el candado", p.parentalGate.instructionsLabel.text);

		LanguageKit nextLaunch = null;
		// A fresh LanguageKit reads back Spanish, as on the next launch.
		Engine.Build(() => nextLaunch = Add<LanguageKit>(Obj("NextLaunch")));
		Assert.Equal(SupportedLanguage.Spanish, nextLaunch.GetLanguage());
		Assert.Empty(errors);
	}

	[Fact]
	public void EffectsPlayAtTheScreenPointTakingTheNextParticleOfEachPool()
	{
		var (p, _) = Play();
		EffectsController fx = p.effects;
		Vector2 at = new Vector2(300f, 200f);
		// The expected point lies 12 units along the camera ray through the tapped screen point.
		Vector3 world = p.camera.ScreenPointToRay(at).GetPoint(12f);

		// Each tap takes the next child of the tap pool, so after four taps children 1 and 2 are
		// active and child 0 is playing at the tapped point.
		for (int i = 0; i < 4; i++) fx.ShowTapParticles(at);
		fx.ShowSmokeParticles(at);
		fx.ShowSuccessParticles(at);

		Transform tap = fx.TapParticles.transform;
		Assert.True(tap.GetChild(1).gameObject.activeSelf && tap.GetChild(2).gameObject.activeSelf);
		Assert.True(tap.GetChild(0).GetComponent<ParticleSystem>().isPlaying);
		Assert.True(Vector3.Distance(world, tap.GetChild(0).position) < 0.01f);
		// Smoke draws from the dust pool. A single effect activates only child 0 of its pool and
		// places it at the tapped point.
		foreach (GameObject pool in new[] { fx.DustParticles, fx.SuccessParticles }) {
			Assert.True(pool.transform.GetChild(0).gameObject.activeSelf);
			Assert.False(pool.transform.GetChild(1).gameObject.activeSelf);
			Assert.True(Vector3.Distance(world, pool.transform.GetChild(0).position) < 0.01f);
		}
		Assert.Empty(errors);
	}
}
