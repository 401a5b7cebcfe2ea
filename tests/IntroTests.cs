// The intro cut-scene between Play and Playing, and characters outside the free version going to the dock, locked.
using System.Linq;
using UnityEngine;
using Xunit;
using Example;
using static Example.SceneBuilder;

public class IntroTests : GameTest
{
	[Fact]
	public void FirstPlayRunsTheIntroThenPlaysWithTheMenuAndTheNonFreeTeensLockedInTheDock()
	{
		Persistent p = null;
		IntroScene s = null;
		// The persistent objects are built first, then the intro scene in its own build.
		Engine.Build(() => p = SceneBuilder.BuildPersistent());
		Engine.Build(() => s = BuildIntro());
		Engine.Run(0.2f);
		GameUIManager ui = p.gameUIManager;
		Assert.Equal(GameState.GameTitle, p.gameManager.gameState);
		Assert.True(ui.GameTitleGroup.activeSelf);

		// Play from the title starts the intro, hides the title and the menu button, and seats the
		// first teens and the teacher.
		ui.OnTapOnPlayButton();
		Engine.Step();
		Assert.Equal(GameState.Intro, p.gameManager.gameState);
		Assert.False(ui.GameTitleGroup.activeSelf || ui.MenuButton.activeSelf);
		Assert.True(ui.GameIntroGroup.activeSelf);
		Assert.True(s.intro.fountainParticles.isPlaying);
		CharacterProperty[] male = s.intro.maleTeen, female = s.intro.femaleTeen;
		Assert.Equal(CharacterState.Seated, male[0].stateController.characterState);
		Assert.Equal(CharacterState.Seated, female[0].stateController.characterState);
		Assert.Equal(CharacterState.Seated, s.teacher.stateController.characterState);

		// At 3 s the state is still Intro; by 8 s it is Playing, with the camera at the classroom
		// and the first location current.
		Engine.Run(3f);
		Assert.Equal(GameState.Intro, p.gameManager.gameState);
		Engine.Run(5f);
		Assert.Equal(GameState.Playing, p.gameManager.gameState);
		Assert.True(ui.MenuButton.activeSelf);
		Assert.True(ui.backLocationButton.activeSelf);
		Assert.False(ui.GameIntroGroup.activeSelf);
		Assert.True(Vector3.Distance(p.camera.transform.position, new Vector3(-15.472f, 5f, 17.2f)) < 0.01f);
		Assert.Same(s.room.first, s.room.controller.actualLocation);

		// The teens of the classroom stay; the seven others are sent to the dock and their buttons are off.
		LocationController classroom = s.room.first;
		// Teens not listed in the classroom's characters count as docked: 3 stay and 7 go.
		CharacterProperty[] docked = male.Concat(female).Where(c => !classroom.locationCharacters.Contains(c)).ToArray();
		Assert.Equal(3, male.Concat(female).Count(c => classroom.locationCharacters.Contains(c)));
		Assert.Equal(7, docked.Length);
		Assert.All(docked, c => Assert.True(c.isCharacterInDock && !c.selectionButton.gameObject.activeSelf));
		Assert.True(s.librarian.transform.IsChildOf(s.intro.librarySeat.transform));

		// Opening the dock must leave the locked teens' buttons off.
		Engine.Tap(ScreenOf(s.room.controller.characterSelectionDock.slider));
		Engine.Run(0.6f);
		Assert.True(s.room.controller.characterSelectionDock.slider.dockOpened);
		Assert.All(docked, c => Assert.False(c.selectionButton.gameObject.activeSelf));

		// Home shows the title again; Play from there goes straight back to Playing.
		ui.OnTapOnHomeButton();
		// A single step is enough for Home to bring back the title and hide the menu.
		Engine.Step();
		Assert.Equal(GameState.GameTitle, p.gameManager.gameState);
		Assert.True(ui.GameTitleGroup.activeSelf && !ui.MenuButton.activeSelf);
		ui.OnTapOnPlayButton();
		// This second Play needs only one step to reach Playing; no intro runs again.
		Engine.Step();
		Assert.Equal(GameState.Playing, p.gameManager.gameState);
		Assert.True(!ui.GameTitleGroup.activeSelf && ui.MenuButton.activeSelf);
		Assert.Empty(errors);
	}
}
