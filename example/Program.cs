// 宿主：代替 Unity 搭建两个场景，推进帧，转发玩家的点击，以文字显示画面
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    //读标准输入的命令：click 名称、wait 秒数，每条之后跑一帧并显示画面
    public static void Main()
    {
        // Runs the loading scene to completion before any command is read, so the first prompt
        // already sees the finished loading screen.
        Start(Console.WriteLine);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting into at most two parts keeps an item name that contains spaces whole in
            // command[1].
            string[] command = line.Split(' ', 2);
            Console.WriteLine("> " + line);
            // A click that Engine.Click reports as failed (false) is printed, but the frame below
            // still runs.
            if (command[0] == "click" && !Engine.Click(command[1]))
                Console.WriteLine("无法点击：" + command[1]);
            // A click runs a zero-second frame so its effects appear before the screen is printed;
            // "wait 2" advances two seconds instead.
            Engine.Frame(command[0] == "wait" ? float.Parse(command[1]) : 0);
            Show(Console.WriteLine);
        }
    }

    //载入场景0，每帧0.1秒跑完加载，画面变化时显示
    public static void Start(Action<string> show)
    {
        // Starting from an empty string means the first non-empty screen is always printed.
        string last = "";
        Engine.Play(BuildScene);
        // Thirty frames of 0.1 seconds simulate three seconds of loading time.
        for (int i = 0; i < 30; i++)
        {
            Engine.Frame(0.1f);
            // Only screens that differ from the previous frame are printed, so frames with no
            // change produce no output.
            if (Engine.Screen() != last)
                Show(show);
            last = Engine.Screen();
        }
    }

    private static void Show(Action<string> show)
    {
        Person p = Person.GetInstance();
        // Appends the shared Person's remaining shenshi, cultivation speed and wuxue insight to
        // the engine's screen text.
        show(Engine.Screen() + "[神识" + p.shenshiLeft + " 修炼速度" + p.cultivationSpeed + " 武学感悟" + p.wuxueGanWu + "]\n");
    }

    //按场景序号搭建场景中的物体，如同 Unity 的场景文件
    public static void BuildScene(int index)
    {
        // Index 0 builds only the loading scene with its two labels; every other index builds the
        // game scene.
        if (index == 0)
        {
            LoadingScene loading = new GameObject("LoadingScene").AddComponent<LoadingScene>();
            loading.gameAdvice = Label("gameAdvice", loading.transform, "适度游戏，享受修仙").gameObject;
            loading.gameIdea = Label("gameIdea", loading.transform, "大道三千，各凭本心").gameObject;
            return;
        }
        // The Awake methods of PersonController and GameSaveManager set their static instance
        // fields.
        GameObject manager = new GameObject("GameManager");
        manager.AddComponent<PersonController>().LingQiText = Label("LingQi", manager.transform, "灵气0");
        manager.AddComponent<GameSaveManager>();

        ItemController c = new GameObject("储物界面").AddComponent<ItemController>();
        Transform ui = c.transform;
        // Total plus the eleven Variety names, in enum order, each get a Toggle.
        foreach (string name in new string[] { "Total", "WuQi", "GongFa", "WuJi", "DanYao", "HuoBi", "CaiLiao", "ZhenFaFuLu", "LingChong", "KuiLei", "XinWu", "QiTa" })
            Node(name, ui).AddComponent<Toggle>();
        c.slotGrid = Node("slotGrid", ui);
        // Because this parent is inactive, the slot prefab under it is never drawn.
        GameObject assets = new GameObject("预制体");//资源，不在画面上
        assets.SetActive(false);
        c.slotPrefab = Node("Slot", assets.transform).AddComponent<Slot>();
        // Slot.ItemOnClicked parses itemNum.text with int.Parse, so slot copies must hold a digit
        // string there before they are clicked.
        c.slotPrefab.gameObject.AddComponent<Button>().onClick.AddListener(c.slotPrefab.ItemOnClicked);
        c.slotPrefab.itemImage = Node("itemImage", c.slotPrefab.transform).AddComponent<Image>();
        c.slotPrefab.itemNum = Label("itemNum", c.slotPrefab.transform, "");
        c.slotPrefab.itemName = Label("itemName", c.slotPrefab.transform, "");

        c.Description = Node("Description", ui);
        Transform d = c.Description.transform;
        c.itemName = Label("itemName", d, "");
        c.itemDesc = Label("itemDesc", d, "");
        c.RareLevel = Label("RareLevel", d, "");
        c.SecondVariety = Label("SecondVariety", d, "");
        c.WuQiVarietyText = Label("WuQiVarietyText", d, "").gameObject;
        c.WuQiVari = Label("WuQiVari", c.WuQiVarietyText.transform, "");
        c.UseButton = Press("UseButton", d, "使用", c.UseItem);
        c.UseTenButton = Press("UseTenButton", d, "服用十颗", c.UseTenItem);
        c.SetFirstButton = Press("SetFirstButton", d, "起手", c.SetFirstButtonFunc).gameObject;
        c.CancelFirstButton = Press("CancelFirstButton", d, "卸手", c.CancelFirstButtonFunc).gameObject;
        c.AttributesWuJi = Node("AttributesWuJi", d);
        c.NeedSpirit = Label("NeedSpirit", c.AttributesWuJi.transform, "");
        c.PrepareTime = Label("PrepareTime", c.AttributesWuJi.transform, "");
        c.TotalLevelNum = Label("TotalLevelNum", c.AttributesWuJi.transform, "");
        c.AllLevelsWuJi = Levels("AllLevelsWuJi", c.AttributesWuJi.transform);
        c.AttributesGongFa = Node("AttributesGongFa", d);
        c.TotalLevelNumGongFa = Label("TotalLevelNumGongFa", c.AttributesGongFa.transform, "");
        c.AllLevelsGongFa = Levels("AllLevelsGongFa", c.AttributesGongFa.transform);
        // The details panel starts hidden until an item is shown.
        c.Description.SetActive(false);
        c.AlertDialog = Dialog("AlertDialog", ui);
        c.ItemUseConfirmPanel = Dialog("ItemUseConfirmPanel", ui);
        // The confirm panel's own Text carries its message, and its Close child hides it.
        c.ItemUseConfirmInfo = c.ItemUseConfirmPanel.GetComponent<Text>();
        c.LevelUpProbability = Label("LevelUpProbability", ui, "0%");
        c.LingShiList = new List<Item>();
        // Builds four currency items from ItemController.LingShiString; index i gets second
        // category and rarity 3 - i, so index 0 is 3 and index 3 is 0.
        for (int i = 0; i < 4; i++)
            c.LingShiList.Add(NewItem(ItemController.LingShiString[i], Variety.HuoBi, 3 - i, 3 - i, "修士通用的货币"));

        //开局持有的物品
        List<ItemInfo> storage = Person.GetInstance().storageList;
        Item sword = NewItem("青锋剑", Variety.WuQi, 0, 0, "一柄锋利的长剑");
        sword.wuQivariety = 1;
        sword.needSpirit = 60;
        // The sword has weapon type 1, the same as 御剑术 below, and uses 60 shenshi.
        ItemController.AddItemToStorage(sword, 1, storage);
        Item shield = NewItem("玄铁盾", Variety.WuQi, 1, 1, "沉重的玄铁盾牌");
        shield.needSpirit = 50;
        ItemController.AddItemToStorage(shield, 1, storage);
        // Three powers (2, 4, 6) give maxLevel 3.
        ItemController.AddItemToStorage(Manual("长春功", Variety.GongFa, 0, 0, 2, 4, 6), 1, storage);
        ItemController.AddItemToStorage(Manual("青元剑诀", Variety.GongFa, 0, 3, 2, 5, 10), 1, storage);
        Item wuji = Manual("御剑术", Variety.WuJi, 0, 0, 10, 20, 30);
        wuji.wuQivariety = 1;
        wuji.itsWuJi.needSpirit = 10;
        wuji.itsWuJi.prepareTime = 1.5f;
        ItemController.AddItemToStorage(wuji, 1, storage);
        Item zhuJi = NewItem("筑基丹", Variety.DanYao, 0, 2, "提升晋阶筑基期的概率");
        // Level 1 is 筑基期 in Person.fieldTextArr.
        zhuJi.addProbaLevel = 1;
        ItemController.AddItemToStorage(zhuJi, 2, storage);
        Item juQi = NewItem("聚气丹", Variety.DanYao, 1, 1, "服用后增加灵气");
        juQi.addFieldLingQi = 100;
        ItemController.AddItemToStorage(juQi, 12, storage);
        ItemController.AddItemToStorage(NewItem("明悟丹", Variety.QiTa, 0, 0, "服用后获得武学感悟"), 3, storage);
        // The currency items at indexes 2 and 3 have rarity 1 and 0.
        ItemController.AddItemToStorage(c.LingShiList[2], 5, storage);
        ItemController.AddItemToStorage(c.LingShiList[3], 500, storage);
    }

    private static Item NewItem(string name, Variety variety, int second, int rare, string desc)
    {
        Item item = ScriptableObject.CreateInstance<Item>();
        // The Unity object name matches itemName because GameSaveManager writes item.name to the
        // save file.
        item.name = item.itemName = name;
        item.itemImage = "Items/" + name;
        item.itemDesc = desc;
        item.variety = variety;
        // Values 0 to 7 map to named SecondVariety members.
        item.secondVariety = (SecondVariety)second;
        item.rareLevel = rare;
        // Every item made here can be used and sold.
        item.canUse = item.canSale = true;
        return item;
    }

    //功法或武技秘籍，每层一个威力
    private static Item Manual(string name, Variety variety, int second, int rare, params float[] powers)
    {
        Item item = NewItem(name, variety, second, rare, "记载" + name + "的秘籍");
        // maxLevel is the number of powers passed, so each level has one power.
        item.itsWuJi = new WuJi { wujiName = name, maxLevel = powers.Length, powerArr = powers };
        return item;
    }

    private static GameObject Node(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    private static Text Label(string name, Transform parent, string text)
    {
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Button Press(string name, Transform parent, string text, Action click)
    {
        // The button's caption is a Text on the same GameObject as the Button.
        Button button = Label(name, parent, text).gameObject.AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    //提示框：文字和关闭它的确定按钮
    private static GameObject Dialog(string name, Transform parent)
    {
        GameObject dialog = Label(name, parent, "").gameObject;
        // The Close button captures dialog and hides its own parent when clicked.
        Press("Close", dialog.transform, "确定", () => dialog.SetActive(false));
        dialog.SetActive(false);
        return dialog;
    }

    //十层，每层一个名称和一个威力
    private static GameObject Levels(string name, Transform parent)
    {
        GameObject levels = Node(name, parent);
        // Always builds ten Level/Power label pairs, whatever a manual's maxLevel is; Level3 reads
        // 第3层 and its Power label starts empty.
        for (int i = 1; i <= 10; i++)
        {
            Label("Level" + i, levels.transform, "第" + i + "层");
            Label("Power" + i, levels.transform, "");
        }
        return levels;
    }
}
