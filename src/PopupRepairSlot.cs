/// <summary>
/// Asks to repair the broken slot chosen last; its validate button calls
/// SpaceShipView.RepairBrokenSlot.
/// </summary>
public class PopupRepairSlot : Popup
{
}
