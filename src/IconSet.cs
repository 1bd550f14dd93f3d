/*
 * Asset that groups icon sprites, created from the Create menu and referenced by Game.Icons.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IconSet", menuName = "demons-unity/IconSet", order = 0)]
public class IconSet : ScriptableObject
{
    public Sprite Objective1;
    public Sprite Objective2;
    public Sprite Objective3;
    public Sprite Error;
    public Sprite Ok;
    public Sprite Palette;
    public Sprite Unlock;
}
