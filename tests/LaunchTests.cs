// Launch to the title, and the scene change behind the curtain.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Example;

public class LaunchTests : GameTest
{
	[Fact]
	public void LaunchCoversWithTheCurtainThenOpensOnTheTitle()
	{
		// p is only assigned when Engine.Build runs the delegate, so the fields read on the next
		// line depend on that build having happened.
		Persistent p = null;
		Engine.Build(() => p = SceneBuilder.BuildPersistent());
		GameObject curtain = p.curtain.curtainRootGroup.gameObject;
		Assert.Equal("English", PlayerPrefs.GetString("LanguagePreference"));

		// After two frames the game is already in the title state, with the title group shown and
		// the menu button hidden, while the curtain still covers the screen.
		Engine.Step(2);
		Assert.True(curtain.activeInHierarchy);
		Assert.Equal(GameState.GameTitle, p.gameManager.gameState);
		Assert.True(p.gameUIManager.GameTitleGroup.activeSelf);
		Assert.False(p.gameUIManager.MenuButton.activeSelf);

		// One more second of run time must be enough for the curtain to go inactive, and nothing
		// may have been added to the inherited errors list.
		Engine.Run(1f);
		Assert.False(curtain.activeInHierarchy);
		Assert.Empty(errors);
	}

	[Fact]
	public void LoadSceneSwapsTheLastSceneBehindTheCurtain()
	{
		GameObject first = null, second = null;
		// The callbacks capture each room object, so the test can later tell whether that scene's
		// contents exist.
		Engine.RegisterScene("First", () => first = SceneBuilder.Obj("FirstRoom"));
		Engine.RegisterScene("Second", () => second = SceneBuilder.Obj("SecondRoom"));
		Persistent p = null;
		Engine.Build(() => {
			p = SceneBuilder.BuildPersistent();
			// firstSceneName is set inside the build callback, before any frame is stepped, so it
			// is already in place when the game manager first runs; two seconds later First's room
			// must exist.
			p.gameManager.firstSceneName = "First";
		});
		Engine.Run(2f);
		Assert.NotNull(first);
		GameObject curtain = p.curtain.curtainRootGroup.gameObject;
		Assert.False(curtain.activeInHierarchy);

		p.gameManager.LoadScene("Second");
		// At 0.3 s after LoadScene the curtain is up but the old room is still alive, so the old
		// scene is not removed before it is covered.
		Engine.Run(0.3f);
		Assert.True(curtain.activeInHierarchy);
		// The != comparison is deliberate: Unity's overloaded equality reports a destroyed object
		// as null even though the C# reference held in first is not null.
		Assert.True(first != null);
		Engine.Run(2f);
		Assert.True(first == null);
		Assert.True(second != null && second.activeInHierarchy);
		// Exactly two loaded scenes, with Second at index 1, means the previous content scene was
		// unloaded rather than kept, and the scene at index 0 stayed.
		Assert.Equal(2, SceneManager.sceneCount);
		Assert.Equal("Second", SceneManager.GetSceneAt(1).name);
		Assert.False(curtain.activeInHierarchy);
		// The game manager must survive the swap.
		Assert.NotNull(p.gameManager);
	}
}
