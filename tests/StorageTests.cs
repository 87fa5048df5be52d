/*
 * Calls the storage methods other screens use directly and checks counts, removals, the saved file
 * and spirit stone totals.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

//其他界面调用的储物接口
public class StorageTests
{
    [Fact]
    public void AddItemToStorageAddsNewItemsAndCountsHeldOnesThenSaves()
    {
        Game.Start();
        List<ItemInfo> storage = Person.GetInstance().storageList;
        int kinds = storage.Count;
        Item pill = Game.Held("聚气丹").item;
        Item stone = ScriptableObject.CreateInstance<Item>();
        stone.name = "玄晶";

        ItemController.AddItemToStorage(pill, 3, storage);
        ItemController.AddItemToStorage(stone, 2, storage);
        ItemController.AddItemToStorage(stone, 1, null);

        // 12 held plus 3 gives 15; the new stone has 2, and the null-list call leaves it at 2.
        Assert.Equal(15, Game.Held("聚气丹").num);
        Assert.Equal(2, Game.Held("玄晶").num);
        Assert.Equal(kinds + 1, storage.Count);
        // The file holds one name,count line per entry, in list order.
        string[] saved = File.ReadAllLines(Path.Combine(Game.SaveDir, "storage.txt"));
        Assert.Equal(storage.Select(info => info.item.name + "," + info.num), saved);
    }

    [Fact]
    public void SubstractItemToStorageRemovesAtZeroAndUnequipsTheWeapon()
    {
        Game.Start();
        List<ItemInfo> storage = Person.GetInstance().storageList;
        Item pill = Game.Held("聚气丹").item;
        Item sword = Game.Held("青锋剑").item;
        Game.Click("青锋剑", "起手");

        ItemController.SubstractItemToStorage(pill, 2, storage);
        Assert.Equal(10, Game.Held("聚气丹").num);
        // Removing the last 10 drops the entry; removing the equipped sword also unequips it,
        // returning spirit to 100.
        ItemController.SubstractItemToStorage(pill, 10, storage);
        ItemController.SubstractItemToStorage(sword, 1, storage);

        Assert.Null(Game.Held("聚气丹"));
        Assert.Null(Game.Held("青锋剑"));
        Assert.Null(Person.GetInstance().WuQiFirst);
        Assert.Equal(100, Person.GetInstance().shenshiLeft);
    }

    [Fact]
    public void UpdateLingShiArrCarriesAcrossKindsRemovesEmptyKindsAndAddsNewOnes()
    {
        ItemController c = Game.Start();
        // The add leaves the last kind at 0, so 下品灵石 leaves storage; the subtract leaves only that
        // kind, at 1, bringing it back alone.
        Assert.Equal(new[] { 0, 0, 5, 500 }, c.GetLingShiArr());

        c.UpdateLingShiArr(10000999500, true);
        Assert.Equal(new[] { 1, 1, 5, 0 }, c.GetLingShiArr());
        Assert.Null(Game.Held("下品灵石"));

        c.UpdateLingShiArr(10001004999, false);
        Assert.Equal(new[] { 0, 0, 0, 1 }, c.GetLingShiArr());
        Assert.Equal(new[] { "下品灵石" }, Person.GetInstance().storageList
            .Where(info => info.item.variety == Variety.HuoBi).Select(info => info.item.name));
    }

    [Fact]
    public void SaleAndVarietyListsPickTheirEntries()
    {
        ItemController c = Game.Start();
        Game.Click("长春功", "修炼");
        List<ItemInfo> storage = Person.GetInstance().storageList;

        // While 长春功 is cultivated, only 青元剑诀 is for sale among gongfa; variety 0 returns the same
        // list, and null gives an empty one.
        Assert.Equal(new[] { "青锋剑", "玄铁盾" }, c.GetCanSaleItemInfoListByVariety(Variety.WuQi).Select(info => info.item.name));
        Assert.Equal(new[] { "青元剑诀" }, c.GetCanSaleItemInfoListByVariety(Variety.GongFa).Select(info => info.item.name));
        Assert.Equal(new[] { "筑基丹", "聚气丹" }, ItemController.ClassifyItemsByVariety(storage, (int)Variety.DanYao).Select(info => info.item.name));
        Assert.Same(storage, ItemController.ClassifyItemsByVariety(storage, 0));
        Assert.Empty(ItemController.ClassifyItemsByVariety(null, 3));
    }
}
