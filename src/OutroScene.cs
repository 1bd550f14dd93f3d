/*
 * When the store hands over the save, marks the "Outro" entry as cleared and centers the camera;
 * pressing menu Back saves and then fades to "Credits", and the loading flag blocks repeat loads.
 */
using UnityEngine;
using Chronos;

public class OutroScene : StoreConsumer<Save>
{
	bool loading = false;
	Save save;
	void FixedUpdate () 
	{
		if (Game.Instance.Controls.MenuActions.Back.WasPressed && !loading)
		{
			LoadScene("Credits");
		}
	}
	
	public void LoadScene(string scene)
	{
		loading = true;
		save.Save((s, e) =>
		{
			Game.Instance.FadeThenLoadScene(scene, "");
		});
	}

	public override void InitializeStore(Save s)
	{
		base.InitializeStore(s);
		save = s;
		save.GetOrCreateSaveData("Outro").Cleared = true;

		Game.Instance.GameCamera.transform.position = new Vector3(0, 0, -10);
	}
}
