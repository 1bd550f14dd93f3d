/*
 * Ends the intro: Back skips to the map, and LoadScene marks the intro cleared, sets the save's
 * current level and saves before fading to the next scene.
 */
using UnityEngine;

public class IntroScene : StoreConsumer<Save>
{
	Save save;

	private void FixedUpdate()
	{
		var actions = Game.Instance.Controls.MenuActions;
		if (actions.Back.WasPressed)
		{
			LoadScene("Map");
		}
	}

	public void LoadScene(string scene)
	{
		save.GetOrCreateSaveData("Intro").Cleared = true;
		bool showMap = scene == "Map";
		// A non-map target goes to the map anyway once the tutorial is cleared.
		if (scene != "Map" && save.GetOrCreateSaveData("Tutorial").Cleared)
		{
			save.CurrentLevel = "Intro";
			save.Save(new StorageHandler((s, e) =>
			{
				Game.Instance.FadeThenLoadScene("Map");
			}));
		}
		else
		{
			save.CurrentLevel = showMap ? "Intro" : "Tutorial";
			save.Save(new StorageHandler((s, e) =>
			{
				Game.Instance.FadeThenLoadScene(scene);
			}));
		}
	}

	public override void InitializeStore(Save s)
	{
		base.InitializeStore(s);
		save = s;
	}
}
