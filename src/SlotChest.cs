/// <summary>A chest slot in the menu's chest bar: a tappable list item that shows one chest.</summary>
public abstract class SlotChest : SelectItemController
{
    public abstract void ChangeState(string status);
    public abstract void InitSlot(Chest chest, bool isHaveWaitChest, int slotIndex, bool isActiveAnimation = false);
}
