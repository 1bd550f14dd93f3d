/*
 * Holds the references for one equipment-screen button. Start hides Border, and
 * EquipmentScreen.UpdateIcons later shows it for equipped items.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipItem : MonoBehaviour
{
    public Equippable Equippable = null;
    public string Name = null;
    public Image Image = null;
    public Text Text = null;
    public Image Border = null;
    public Button Button = null;
    public Selectable Selectable = null;

    private void Start()
    {
        Border.enabled = false;      
    }
}
