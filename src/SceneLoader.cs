/*
 * Loads a named scene through Game's fade, with a tip from TipCategory unless it is empty.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    public string TipCategory = "";
    public void DoLoadScene(string name)
    {
        Game.Instance.FadeThenLoadScene(name, this.TipCategory);
    }
}
