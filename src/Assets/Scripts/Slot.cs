/*
 * A storage slot; clicking it sends its item and the integer parsed from itemNum to
 * ItemController's detail view.
 */
using UnityEngine;
using UnityEngine.UI;

//储物界面的物品格子
public class Slot : MonoBehaviour
{
    public Item slotItem;
    public Image itemImage;
    public Text itemNum;
    public Text itemName;

    //点击格子，打开物品详情
    public void ItemOnClicked()
    {
        ItemController.instance.ChoosedItem = slotItem;
        ItemController.instance.ShowItemDescription(slotItem, int.Parse(itemNum.text));
    }
}
