//持有的物品及数量
public class ItemInfo
{
    public Item item;
    /// <summary>
    /// The quantity held, which is saved after the item's name.
    /// </summary>
    public int num;

    public ItemInfo(Item item, int num)
    {
        this.item = item;
        this.num = num;
    }
}
