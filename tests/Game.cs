/*
 * Test driver that points saves at a temp folder through PERSISTENT_DATA_PATH and clears
 * ItemController and Person static state. It plays by clicking names, asserting each click lands
 * and running a zero-second frame after it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//通过例子的场景开始新游戏，并像玩家一样点击
public static class Game
{
    public static readonly string SaveDir = Path.Combine(Path.GetTempPath(), "xiuxian-tests");

    public static void Reset()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveDir);
        ItemController.instance = null;
        Person.instance = null;
        ItemController.ChoosedVariety = -1;
    }

    public static ItemController Start()
    {
        Reset();
        Program.Start(screen => { });
        return ItemController.instance;
    }

    public static string Click(params string[] names)
    {
        foreach (string name in names)
        {
            Assert.True(Engine.Click(name), name);
            Engine.Frame(0);
        }
        return Engine.Screen();
    }

    public static ItemInfo Held(string name)
    {
        return Person.GetInstance().storageList.Find(info => info.item.name == name);
    }
}
