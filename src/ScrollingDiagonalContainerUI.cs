using UnityEngine;

/// <summary>
/// Container of the equip screen's rows and load notches; the screen instantiates into its transform
/// and reads its children.
/// </summary>
public class ScrollingDiagonalContainerUI : MonoBehaviour
{
}
