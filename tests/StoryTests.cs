/*
 * Tests the story scenes, each built in code on a booted world: the intro's Ok and Back paths, and
 * the outro going on to the credits and then to the menu.
 */
using InControl;
using UnityEngine;
using Xunit;

public class StoryTests
{
	[Fact]
	public void IntroGoesOnToTheTutorialOnOkAndToTheMapOnBack()
	{
		TestWorld.Boot();
		TestWorld.Scene("Intro", Intro);
		TestWorld.Load("Intro");
		TestWorld.Press(Key.Return);
		TestWorld.WaitForScene("Tutorial");
		// Stored reads the save file itself, so these checks see what was written when the intro
		// ended, not only the loaded store.
		Assert.Equal("Tutorial", Stored.Save().CurrentLevel);
		Assert.True(Stored.Save().GetOrCreateSaveData("Intro").Cleared);

		TestWorld.Load("Intro");
		TestWorld.Press(Key.Escape);
		TestWorld.WaitForScene("Map");
		// Back leaves CurrentLevel at the intro, where Ok had set it to the tutorial.
		Assert.Equal("Intro", Stored.Save().CurrentLevel);
	}

	/// <summary>
	/// The intro scene: Ok plays the "Continue" animation, whose end loads the tutorial.
	/// </summary>
	static void Intro()
	{
		var intro = new GameObject("Intro");
		intro.AddComponent<IntroScene>();
		var next = intro.AddComponent<ContinueAnimation>();
		next.Animator = intro.AddComponent<Animator>();
		// The clip's only event sits at its 1-second end, so the tutorial loads only after
		// Continue has played through.
		next.Animator.AddClip(new AnimationClip { name = "Continue", length = 1f, events = new[] {
			new AnimationEvent { time = 1f, functionName = "LoadScene", stringParameter = "Tutorial" } } });
	}

	[Fact]
	public void OutroIsClearedAndGoesOnToTheCreditsWhoseBackLoadsTheMenu()
	{
		TestWorld.Boot();
		TestWorld.Scene("Outro", () => new GameObject("Outro").AddComponent<OutroScene>());
		TestWorld.Scene("Credits", () =>
		{
			new GameObject("Credits").AddComponent<CreditsUI>().Music = Boot.Clip("Credits", 1);
		});
		TestWorld.Load("Outro");
		// Back skips the outro.
		TestWorld.Press(Key.Escape);
		TestWorld.WaitForScene("Credits");
		Assert.True(Stored.Save().GetOrCreateSaveData("Outro").Cleared);

		// Back on the credits screen leads to the menu.
		TestWorld.Press(Key.Escape);
		TestWorld.WaitForScene("Menu");
	}
}
