/*
 * Plays the sample scenes as a player would and checks the text screen, where each shown object is
 * one line indented two spaces per depth, so expected strings encode labels and nesting.
 */
using UnityEngine;
using Xunit;

//玩家在例子的场景中做的事
public class JobTests
{
    [Fact]
    public void LoadingHidesTheAdviceThenTheIdeaThenLoadsTheStorage()
    {
        Game.Reset();
        Engine.Play(Program.BuildScene);
        // The zero frame runs Start; the clock then reaches 1.0, 1.3, 2.2 and 2.4 seconds, so
        // advice hides by 1.3, the idea shows by 2.2 and storage replaces loading by 2.4.
        Engine.Frame(0);
        Engine.Frame(1.0f);
        Assert.Contains("gameAdvice", Engine.Screen());
        Engine.Frame(0.3f);
        Assert.DoesNotContain("gameAdvice", Engine.Screen());
        Engine.Frame(0.9f);
        Assert.Contains("gameIdea", Engine.Screen());
        Assert.DoesNotContain("储物界面", Engine.Screen());
        Engine.Frame(0.2f);
        Assert.DoesNotContain("LoadingScene", Engine.Screen());
        Assert.Contains("储物界面", Engine.Screen());
    }

    [Fact]
    public void StorageShowsEveryHeldItemAsASlot()
    {
        ItemController c = Game.Start();
        string screen = Engine.Screen();
        Assert.Equal(Person.GetInstance().storageList.Count, c.slotGrid.transform.childCount);
        foreach (ItemInfo info in Person.GetInstance().storageList)
        {
            // Each slot shows its image, named Items/<name> by the placeholder loader, with
            // itemNum and itemName six spaces in, at depth three.
            Assert.Contains("itemImage <Items/" + info.item.name + ">\n      itemNum: " + info.num + "\n      itemName: " + info.item.name, screen);
        }
    }

    [Fact]
    public void CategoryTogglesFilterAndTotalShowsAll()
    {
        ItemController c = Game.Start();
        string screen = Game.Click("WuQi");
        Assert.Equal(2, c.slotGrid.transform.childCount);
        Assert.Contains("itemName: 玄铁盾", screen);
        Assert.DoesNotContain("itemName: 聚气丹", screen);
        Game.Click("Total");
        Assert.Equal(Person.GetInstance().storageList.Count, c.slotGrid.transform.childCount);
    }

    [Fact]
    public void DetailsShowWhatEachKindNeeds()
    {
        Game.Start();
        string weapon = Game.Click("青锋剑");
        Assert.Contains("itemName: 青锋剑\n    itemDesc: 一柄锋利的长剑\n    RareLevel: 低阶法器\n    SecondVariety: 攻击武器\n    WuQiVarietyText: 武器类型\n      WuQiVari: 剑", weapon);
        Assert.Contains("SetFirstButton: 起手", weapon);
        Assert.DoesNotContain("UseButton", weapon);
        string wuji = Game.Click("御剑术");
        // 御剑术 has three levels, so three power rows appear, the third being 30, and no Level4 row.
        Assert.Contains("NeedSpirit: 10\n      PrepareTime: 1.5\n      TotalLevelNum: 共三层", wuji);
        Assert.Contains("Power3: 30\n", wuji);
        Assert.DoesNotContain("Level4", wuji);
        Assert.Contains("TotalLevelNumGongFa: 共三层", Game.Click("长春功"));
        Assert.Contains("UseButton: 使用", Game.Click("明悟丹"));
        Assert.Contains("UseTenButton: 服用十颗", Game.Click("聚气丹"));
        // UseTenButton clicked straight away eats ten of the twelve pills; with two left, the
        // ten-pill button is gone.
        Assert.DoesNotContain("UseTenButton", Game.Click("UseTenButton", "聚气丹"));
    }

    [Fact]
    public void CultivatingAGongFaRaisesSpeedAndASecondOneAlerts()
    {
        Game.Start();
        // 长春功 sets speed to 3 and disables its button; 青元剑诀 then only alerts, leaving gongfa and
        // speed unchanged.
        Assert.Contains("UseButton: 已修 [按钮不可点]", Game.Click("长春功", "修炼"));
        Assert.Equal(3, Person.GetInstance().cultivationSpeed);
        Assert.Contains("AlertDialog: 需要先将当前主修功法散功", Game.Click("青元剑诀", "修炼"));
        Assert.Equal("长春功", Person.GetInstance().gongfaUsing.wuji.wujiName);
        Assert.Equal(3, Person.GetInstance().cultivationSpeed);
    }

    [Fact]
    public void LearnedWuJiCannotBeLearnedAgain()
    {
        Game.Start();
        Game.Click("御剑术", "学习");
        Assert.Contains("UseButton: 已学 [按钮不可点]", Game.Click("WuJi", "御剑术"));
        // A button that is not interactable, with no toggle above it, makes Engine.Click report
        // false.
        Assert.False(Engine.Click("已学"));
        Assert.Single(Person.GetInstance().wujiInfoList);
    }

    [Fact]
    public void AdvancementPillRaisesTheChanceByHalvingSteps()
    {
        Game.Start();
        // Two pills held: the first adds 40%, the second half that, 20%, for 60% in all.
        string first = Game.Click("筑基丹", "服用");
        Assert.Equal(1, Game.Held("筑基丹").num);
        Assert.Contains("ItemUseConfirmPanel: 晋阶筑基的概率提升了40%", first);
        string second = Game.Click("筑基丹", "服用");
        Assert.Contains("ItemUseConfirmPanel: 晋阶筑基的概率提升了20%", second);
        Assert.Contains("LevelUpProbability: 60%", second);
        Assert.Null(Game.Held("筑基丹"));
    }

    [Fact]
    public void CultivationPillsAddLingQiOneOrTenAtOnce()
    {
        Game.Start();
        // Each pill gives 100; ten more add 1000 for 1100, leaving 1 of 12.
        Assert.Contains("LingQi: 灵气100", Game.Click("聚气丹", "服用"));
        string ten = Game.Click("聚气丹", "UseTenButton");
        Assert.Contains("ItemUseConfirmPanel: 灵气增加了1000", ten);
        Assert.Contains("LingQi: 灵气1100", ten);
        Assert.Equal(1, Game.Held("聚气丹").num);
    }

    [Fact]
    public void MingWuDanUsesTheWholeCount()
    {
        Game.Start();
        Assert.Contains("获得了3点武学感悟", Game.Click("明悟丹", "使用"));
        Assert.Equal(3, Person.GetInstance().wuxueGanWu);
        Assert.Null(Game.Held("明悟丹"));
    }

    [Fact]
    public void EquippingTakesSpiritAndTooLittleSpiritAlerts()
    {
        Game.Start();
        Person person = Person.GetInstance();
        // The sword takes 60 of 100 spirit, leaving 40, too little for the shield; 确定 closes the
        // alert before unequipping restores 100.
        Assert.Contains("CancelFirstButton: 卸手", Game.Click("青锋剑", "起手"));
        Assert.Equal(40, person.shenshiLeft);
        Assert.Contains("AlertDialog: 剩余可用神识不足", Game.Click("玄铁盾", "起手"));
        Assert.Equal("青锋剑", person.WuQiFirst.name);
        Assert.Equal(40, person.shenshiLeft);
        Game.Click("确定", "青锋剑", "卸手");
        Assert.Null(person.WuQiFirst);
        Assert.Equal(100, person.shenshiLeft);
    }
}
