using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests
{
	/// <summary>
	/// The boot as the example builds it: logo, slot screen, then the menu once Return picks the
	/// selected slot.
	/// </summary>
	[Fact]
	public void BootReachesTheMenuAfterTheSlotIsChosen()
	{
		TestWorld.Reset();
		Game.SaveSlot = 0;
		Boot.Start();
		EngineHost.Frames(300);

		Assert.NotNull(Game.Instance);
		Assert.IsType<SteamPlatform>(Game.Instance.Platform);
		Assert.True(Game.Instance.Platform.Initialized);
		Assert.Equal("Select Slot", SceneManager.GetActiveScene().name);

		Store options = null, save = null;
		StoreManager.Load("Options", (s, e) => options = s);
		StoreManager.Load("Save", (s, e) => save = s);
		Assert.IsType<Options>(options);
		Assert.IsType<Save>(save);

		TestWorld.Press(Key.RightArrow);
		EngineHost.Frames(59);
		TestWorld.Press(Key.Return);
		EngineHost.Frames(399);

		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.Equal(1, Game.SaveSlot);
		Game.SaveSlot = 0;
	}
}
