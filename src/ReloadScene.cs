/*
 * On each physics step, a Restart press fades to and loads LevelName, or reloads the active scene
 * when LevelName is empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReloadScene : MonoBehaviour
{
    public string LevelName = "";

    private void FixedUpdate()
    {
        if (Game.Instance.Controls.MenuActions.Restart.WasPressed)
        {
            Game.Instance.FadeThenLoadScene(LevelName == "" ? SceneManager.GetActiveScene().name : LevelName, "");
        }
    }
}
