/*
 * Runs the storage screen. Start fills the two lookup tables and wires each category Toggle to
 * ChooseVariety, which rebuilds the Slot grid from Person.storageList through RefreshNewItem and
 * AddNewItem. ShowItemDescription fills the detail panel and picks which action buttons appear.
 * UseItem, UseTenItem and the equip handlers then act on ChoosedItem and ChoosedItemNum.
 * AddItemToStorage and SubstractItemToStorage are the shared ways to change counts, and each one
 * saves through GameSaveManager. The spirit-stone methods treat the four stone kinds as one total
 * counted in base units, and the static instance lets static methods reach the scene's UI
 * references.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//一级分类对应二级分类数目{4, 2, 2, 6, 6, 6, 8, 5, 4, 5}
public class ItemController : MonoBehaviour
{
    /// <summary>
    /// Singleton assigned in Awake. The static AddNewItem reaches slotPrefab and slotGrid through
    /// it, so it must be set before any slot is added.
    /// </summary>
    public static ItemController instance;
    public GameObject slotGrid;//储物园格子列表
    public GameObject AlertDialog;
    public Slot slotPrefab;//物品格子
    public GameObject Description;//物品描述
    public Text itemName;//虚界戒物品说明界面详细内容
    public Text itemDesc;
    public Text RareLevel;
    public Text SecondVariety;
    public GameObject WuQiVarietyText;
    public Text WuQiVari;
    /// <summary>
    /// Must be assigned from outside before the detail and use handlers run. UseItem, UseTenItem,
    /// SetFirstButtonFunc and CancelFirstButtonFunc all read it.
    /// </summary>
    public Item ChoosedItem;
    /// <summary>
    /// Count passed to ShowItemDescription for the open item. UseItem consumes exactly this many
    /// for Variety.QiTa items.
    /// </summary>
    public int ChoosedItemNum;
    /// <summary>
    /// Current filter category, where -1 means every category. It is kept so that a use can redraw
    /// the same filtered view.
    /// </summary>
    public static int ChoosedVariety = -1;
    public Button UseButton;
    public Button UseTenButton;//丹药服用十颗的按键
    public GameObject ItemUseConfirmPanel;
    public Text ItemUseConfirmInfo;
    public Text LevelUpProbability;
    public GameObject SetFirstButton;
    public GameObject CancelFirstButton;
    public GameObject AttributesWuJi;//武技独特属性界面
    public GameObject AttributesGongFa;//功法独特属性界面
    public Text NeedSpirit;
    public Text PrepareTime;
    public Text TotalLevelNum;
    public Text TotalLevelNumGongFa;
    public GameObject AllLevelsWuJi;
    public GameObject AllLevelsGongFa;
    /// <summary>
    /// Filled in Start from the Text children in hierarchy order and read as pairs per level: the
    /// even index is the label and the odd index is the value.
    /// </summary>
    private Text[] wujiLevelsArr;
    private Text[] gongfaLevelsArr;
    /// <summary>
    /// Rows are indexed by (int)Variety and filled in Start. Within a row the index is
    /// (int)secondVariety, so each row must cover the largest secondVariety used for that category.
    /// </summary>
    public static string[][] varietyArr = new string[11][];//二级分类
    public static string[] variety_1 = new string[] { "攻击武器", "防御武器", "辅助武器", "其他武器", "" };//武器
    public static string[] variety_2 = new string[] { "完整功法", "残缺功法", "", "", "" };//功法
    public static string[] variety_3 = new string[] { "攻击武技", "防御武技", "", "", "" };
    public static string[] variety_4 = new string[] { "晋阶丹药", "修炼丹药", "恢复丹药", "神魂丹药", "疗伤丹药", "其他丹药" };//丹药
    public static string[] variety_5 = new string[] { "下品灵石", "中品灵石", "上品灵石", "极品灵石", "金", "银" };//货币
    public static string[] variety_6 = new string[] { "灵植", "妖兽内丹", "妖兽材料", "矿石", "液体材料", "气体材料" };//材料
    public static string[] variety_7 = new string[] { "攻击阵法", "防御阵法", "辅助阵法", "特殊阵法", "攻击符箓", "防御符箓", "速度符箓", "其他符箓" };//阵法符录
    public static string[] variety_8 = new string[] { "妖兽", "灵植之精", "元素之精", "念体之精", "其他" };//灵畜
    public static string[] variety_9 = new string[] { "攻击傀儡", "守护傀儡", "服务傀儡", "其他傀儡", "" };//傀儡
    public static string[] variety_10 = new string[] { "门派信物", "私人信物", "普通物件", "神念信物", "其他信物" };//杂项
    public static string[] variety_11 = new string[] { "", "", "", "", "" };

    /// <summary>
    /// Rows are indexed by (int)Variety and columns by item.rareLevel. The rows are filled in
    /// Start, so ShowItemDescription finds null rows if it runs before then.
    /// </summary>
    public static string[][] rareArr = new string[11][];//三级分类
    public static string[] rare_1 = new string[]{"低阶法器", "中阶法器", "高阶法器", "顶阶法器", "低阶法宝", "中阶法宝", "高阶法宝", "顶阶法宝",
        "低阶灵宝", "中阶灵宝", "高阶灵宝", "顶阶灵宝", "低阶神器", "中阶神器", "高阶神器", "顶阶神器"};//武器
    public static string[] rare_2 = new string[] { "人阶低级", "人阶中级", "人阶高级", "地阶低级", "地阶中级", "地阶高级",
        "天阶低级", "天阶中级", "天阶高级", "帝阶低级", "帝阶中级", "帝阶高级" };//功法
    public static string[] rare_3 = new string[] { "人阶低级", "人阶中级", "人阶高级", "地阶低级", "地阶中级", "地阶高级",
        "天阶低级", "天阶中级", "天阶高级", "帝阶低级", "帝阶中级", "帝阶高级" };
    public static string[] rare_4 = new string[] { "凡品丹药", "一品丹药", "二品丹药", "三品丹药", "四品丹药", "五品丹药", "六品丹药", "七品丹药", "八品丹药",
        "九品丹药", "无上玄丹" };//丹药
    public static string[] rare_5 = new string[] { "下品", "中品", "上品", "极品", "金", "银两", "铜钱", "", "", "" };//货币
    public static string[] rare_6 = new string[] { "凡品材料", "一品材料", "二品材料", "三品材料", "四品材料", "五品材料", "六品材料", "七品材料", "八品材料", "九品材料" };//材料
    public static string[] rare_7 = new string[] { "一级", "二级", "三级", "四级", "五级", "六级", "七级", "八级", "九级", "十级" };//阵法符录
    public static string[] rare_8 = new string[] { "一级", "二级", "三级", "四级", "五级", "六级", "七级", "八级", "九级", "灵兽", "圣兽", "神兽", "仙兽" };//灵畜
    public static string[] rare_9 = new string[] { "一级傀儡", "二级傀儡", "三级傀儡", "四级傀儡", "五级傀儡", "六级傀儡", "七级傀儡", "八级傀儡", "九级傀儡", "灵傀", "仙傀" };//傀儡
    public static string[] rare_10 = new string[] { "凡品", "中品", "上品", "极品" };//杂项
    public static string[] rare_11 = new string[] { "", "", "", "", "", "", "", "", "", "" };
    /// <summary>
    /// Indexed by item.wuQivariety, both for a WuQi item's own type and for the weapon a WuJi fits.
    /// </summary>
    public static string[] WuQiVariety = new string[] { "防", "剑", "刀", "枪", "棍", "拳", "斧", "鞭", "锤", "戟", "锏", "掌", "速", "通" };
    /// <summary>
    /// Prototype items used when a stone kind first appears in storage. Their order must match
    /// LingShiKind, with index 0 as the largest unit.
    /// </summary>
    public List<Item> LingShiList;
    /// <summary>
    /// Publishes this component as the static instance that the static helpers use.
    /// </summary>
    private void Awake()
    {
        if (instance != null)
            Destroy(this);
        instance = this;
    }

    void Start()
    {
        // Captured once here; afterwards the detail panel only toggles these Texts and writes to
        // them.
        wujiLevelsArr = AllLevelsWuJi.GetComponentsInChildren<Text>();
        gongfaLevelsArr = AllLevelsGongFa.GetComponentsInChildren<Text>();
        // Row order follows the numeric Variety values, which matches the toggle mapping below.
        varietyArr[0] = variety_1;
        varietyArr[1] = variety_2;
        varietyArr[2] = variety_3;
        varietyArr[3] = variety_4;
        varietyArr[4] = variety_5;
        varietyArr[5] = variety_6;
        varietyArr[6] = variety_7;
        varietyArr[7] = variety_8;
        varietyArr[8] = variety_9;
        varietyArr[9] = variety_10;
        varietyArr[10] = variety_11;
        rareArr[0] = rare_1;
        rareArr[1] = rare_2;
        rareArr[2] = rare_3;
        rareArr[3] = rare_4;
        rareArr[4] = rare_5;
        rareArr[5] = rare_6;
        rareArr[6] = rare_7;
        rareArr[7] = rare_8;
        rareArr[8] = rare_9;
        rareArr[9] = rare_10;
        rareArr[10] = rare_11;
        // The loop reads twelve entries, so the object needs at least twelve Toggle children or
        // the indexing throws.
        Toggle[] toggleArr = GetComponentsInChildren<Toggle>();//获取状态栏中的toggle组件
        for (int i = 0; i < 12; i++)
        {
            // Declared inside the loop so each lambda captures its own copy. A toggle whose name
            // matches no case keeps 0 and filters like WuQi.
            int temp = 0;
            switch (toggleArr[i].gameObject.name)
            {
                case "Total":
                    temp = -1;
                    break;
                case "WuQi":
                    temp = 0;
                    break;
                case "GongFa":
                    temp = 1;
                    break;
                case "WuJi":
                    temp = 2;
                    break;
                case "DanYao":
                    temp = 3;
                    break;
                case "HuoBi":
                    temp = 4;
                    break;
                case "CaiLiao":
                    temp = 5;
                    break;
                case "ZhenFaFuLu":
                    temp = 6;
                    break;
                case "LingChong":
                    temp = 7;
                    break;
                case "KuiLei":
                    temp = 8;
                    break;
                case "XinWu":
                    temp = 9;
                    break;
                case "QiTa":
                    temp = 10;
                    break;
            }
            // The bool is ignored, so switching a toggle off also refreshes with its category.
            toggleArr[i].onValueChanged.AddListener((bool b) => ChooseVariety(temp));//绑定监听
        }
        // -1 draws every stored item for the first view.
        RefreshNewItem(-1);//从持有物品表中获取，放进储物界面显示
    }

    //在储物界面添加一个新的物品
    public static void AddNewItem(Item item,int num)
    {
        // Each call spawns one Slot under slotGrid. RefreshNewItem clears the grid before calling
        // this in a loop, so entries are not duplicated.
        Slot newItem = Instantiate(instance.slotPrefab, instance.slotGrid.transform.position, Quaternion.identity);
        newItem.gameObject.transform.SetParent(instance.slotGrid.transform);//把新生成的Slot放在SlotGrid之下(层级结构UI)
        newItem.slotItem = item;//设置绑定的物品到Slot中
        // The sprite is loaded from a Resources path stored on the item.
        newItem.itemImage.sprite = Resources.Load<Sprite>(item.itemImage);//设置图片
        newItem.itemNum.text = num.ToString();//设置物品数量
        newItem.itemName.text = item.itemName;//设置物品名称
        // SetParent keeps the world scale by default, so the local scale is reset to one here.
        newItem.transform.localScale = new Vector3(1,1,1);
    }

    /// <summary>
    /// Merges by item.name, so items that share a name share one stack. If no entry matches, a new
    /// ItemInfo is appended. A null list changes nothing, but the save still runs.
    /// </summary>
    public static void AddItemToStorage(Item item,int nums, List<ItemInfo> infoList)//向背包中放入物品
    {
        bool ifContain = false;//表示该类物品之前是否存在过
        if (infoList != null)
        {
            for (int i = 0; i < infoList.Count; i++)
            {
                // There is no break, so every entry with this name gets the amount added.
                if (item.name.Equals(infoList[i].item.name))
                {
                    infoList[i].num += nums;
                    ifContain = true;
                }
            }
        }
        if(!ifContain && infoList != null)
        {
            ItemInfo info = new ItemInfo(item, nums);
            infoList.Add(info);
        }
        // Saves on every call, including each stone kind that UpdateLingShiArr adds.
        GameSaveManager.instance.SaveGame();
    }

    /// <summary>
    /// Finds the entry with == on the Item and lowers its count. The entry is removed only when the
    /// count lands exactly on zero, after CheckSaleItemIfUsing releases any equipped state.
    /// Example: a stack of 10 minus 10 is removed, while minus 3 leaves 7.
    /// </summary>
    public static void SubstractItemToStorage(Item item, int nums, List<ItemInfo> infoList)
    {
        if (infoList != null)
        {
            for (int i = 0; i < infoList.Count; i++)
            {
                if (item == infoList[i].item)
                {
                    infoList[i].num -= nums;
                    if (infoList[i].num == 0)
                    {
                        CheckSaleItemIfUsing(item);
                        // Break after the removal, since the list has shifted under index i.
                        infoList.Remove(infoList[i]);
                        break;
                    }
                }
            }   
        }
        GameSaveManager.instance.SaveGame();
    }

    /// <summary>
    /// Runs before an entry leaves storage. If the item is the equipped WuQiFirst, it is unset and
    /// its needSpirit returned, balancing the deduction made in SetFirstButtonFunc.
    /// </summary>
    private static void CheckSaleItemIfUsing(Item item)//物品出售之后处理（物品是不是正在装备等状态）
    {
        if(item.variety == Variety.WuQi)
        {
            if(Person.GetInstance().WuQiFirst == item)
            {
                Person.GetInstance().WuQiFirst = null;
                Person.GetInstance().shenshiLeft += item.needSpirit;
            }
        }
    }

    //储物界面刷新,展示不同分类的物品
    public void RefreshNewItem(int rank)
    {
        Person person = Person.GetInstance();
        for (int i = 0; i < instance.slotGrid.transform.childCount; i++)//先清空物品
        {
            // An empty grid returns here, before storage is read and before the detail panel is
            // hidden.
            if (instance.slotGrid.transform.childCount == 0)
                return;
            // Destroy takes effect at the end of the frame, so childCount stays the same during
            // this loop and every child is reached.
            Destroy(instance.slotGrid.transform.GetChild(i).gameObject);
        }
        if (person.storageList == null)//如果没有物品，直接返回
            return;
        for (int i =0; i < person.storageList.Count;i++)//把符合的物品在储物界面中展示出来
        {
            if (person.storageList[i] != null)
            {
                if ((int)(person.storageList[i].item.variety) == rank || rank == -1)
                {
                    AddNewItem(person.storageList[i].item, person.storageList[i].num);
                }
            }
        }
        Description.SetActive(false);//关闭详情实例
    }
    
    //按种类选择展示的物品
    void ChooseVariety(int t)
    {
        // Stores the filter so that UseItem and UseTenItem can redraw the same category after a
        // count changes.
        ChoosedVariety = t;
        RefreshNewItem(ChoosedVariety);//储物界面刷新
    }

    //在一类中挑选二级分类的物品
    public static List<ItemInfo> ClassifyItemsByVariety(List<ItemInfo> list,int i)
    {
        List<ItemInfo> listTemp = new List<ItemInfo>();
        if (list == null || list.Count == 0)
            return listTemp;
        if (i == 0)
            return list;
        foreach (ItemInfo si in list)
        {
            if (i == (int)(si.item.variety))
            {
                listTemp.Add(si);
            }
        }
        return listTemp;
    }

    //物品详情界面----------------------------------------
    public void ShowItemDescription(Item item,int num)
    {
        // Resets the panel to its default hidden state, then turns on only the parts this item's
        // variety needs. Later branches overwrite the WuQiVarietyText label and the UseButton
        // caption.
        ChoosedItemNum = num;
        Person person = Person.GetInstance();
        Description.SetActive(true);//打开物品介绍面板
        itemName.text = item.name;//设置物品名称
        itemDesc.text = item.itemDesc;//设置物品详情
        // Both lookups depend on the tables filled in Start. An out-of-range rareLevel or
        // secondVariety throws here.
        RareLevel.text = rareArr[(int)(item.variety)][item.rareLevel];
        SecondVariety.text = varietyArr[(int)(item.variety)][(int)(item.secondVariety)];
        // Reset on each call because an earlier item may have left the button disabled.
        UseButton.interactable = true;
        UseButton.gameObject.SetActive(false);//是否能被学习使用,默认关闭
        UseTenButton.gameObject.SetActive(false);//十颗药面板关闭
        WuQiVarietyText.SetActive(false);
        SetFirstButton.SetActive(false);//武器显示起手、卸手
        CancelFirstButton.SetActive(false);
        AttributesWuJi.SetActive(false);//关闭武技独特属性面板和功法独特属性面板
        AttributesGongFa.SetActive(false);
        

        if (item.variety == Variety.WuQi)
        {
            WuQiVarietyText.SetActive(true);
            WuQiVarietyText.GetComponent<Text>().text = "武器类型";
            WuQiVari.text = WuQiVariety[item.wuQivariety];
            // The currently equipped weapon gets the cancel button; any other weapon gets the set
            // button.
            if (person.WuQiFirst == item)
                CancelFirstButton.SetActive(true);
            else
                SetFirstButton.SetActive(true);
        }
        if (item.variety == Variety.WuJi)//武技
        {
            WuQiVarietyText.SetActive(true);
            WuQiVarietyText.GetComponent<Text>().text="适配武器";
            WuQiVari.text = WuQiVariety[item.wuQivariety];
            UseButton.gameObject.SetActive(true);
            // Reads ChoosedItem, not the item argument, so ChoosedItem must already hold this item
            // for the caption to match it.
            if (CheckWuJiItemIfLearned(ChoosedItem))//如果在已学武技的列表中，不能够再次学习
            {
                UseButton.interactable = false;
                UseButton.GetComponentInChildren<Text>().text = "已学";
            }
            else
            {
                UseButton.GetComponentInChildren<Text>().text = "学习";
            }
            AttributesWuJi.SetActive(true);//武技独特属性面板开启
            NeedSpirit.text = item.itsWuJi.needSpirit.ToString();
            PrepareTime.text = item.itsWuJi.prepareTime.ToString();
            TotalLevelNum.text = "共" + PersonController.instance.TurnNumToCN(item.itsWuJi.maxLevel) + "层";
            // Each level uses two Texts: the label at 2*i and the value at 2*i+1, which shows
            // powerArr[i]. Example: maxLevel 3 shows indices 0 to 5.
            for (int i = 0; i < item.itsWuJi.maxLevel; i++)
            {
                wujiLevelsArr[2 * i].gameObject.SetActive(true);
                wujiLevelsArr[2 * i + 1].gameObject.SetActive(true);
                wujiLevelsArr[2 * i + 1].text = item.itsWuJi.powerArr[i].ToString();//有几层，显示几层
            }
            // Hides the rest of the slots up to index 19, so the panel holds at most ten levels.
            // With maxLevel 3, indices 6 to 19 are hidden.
            for (int i = item.itsWuJi.maxLevel * 2; i < 5 * 4; i++)
            {
                wujiLevelsArr[i].gameObject.SetActive(false);
            }
        }
        if(item.variety == Variety.GongFa)//功法
        {
            if (!item.canUse)
            {
                UseButton.gameObject.SetActive(false);
            }
            else
            {
                UseButton.gameObject.SetActive(true);
            }
            // Compares the practised entry's wuji reference with this item's itsWuJi, so only the
            // practised one shows the disabled caption.
            if (person.gongfaUsing == null || (person.gongfaUsing.wuji != item.itsWuJi))//如果没修炼，“修炼”
            {
                UseButton.GetComponentInChildren<Text>().text = "修炼";              
            }
            else//如果正在修炼，“已修”
            {
                UseButton.interactable = false;
                UseButton.GetComponentInChildren<Text>().text = "已修";
            }
            AttributesGongFa.SetActive(true);//功法独特属性开启
            TotalLevelNumGongFa.text = "共" + PersonController.instance.TurnNumToCN(item.itsWuJi.maxLevel) + "层";
            // Uses the same pair layout and ten-level limit as the WuJi panel.
            for (int i = 0; i < item.itsWuJi.maxLevel; i++)
            {
                gongfaLevelsArr[2 * i].gameObject.SetActive(true);
                gongfaLevelsArr[2 * i + 1].gameObject.SetActive(true);
                gongfaLevelsArr[2 * i + 1].text = item.itsWuJi.powerArr[i].ToString();//有几层，显示几层
            }
            for (int i = item.itsWuJi.maxLevel * 2; i < 5 * 4; i++)
            {
                gongfaLevelsArr[i].gameObject.SetActive(false);
            }
        }
        if (item.variety == Variety.DanYao)//丹药
        {
            int temp = (int)item.secondVariety;
            // Only secondVariety 0 and 1 get a use button; other DanYao kinds are display-only.
            if (temp == 0)//晋阶丹药
            {
                UseButton.gameObject.SetActive(true);
                UseButton.GetComponentInChildren<Text>().text = "服用";
            }
            else if (temp == 1)//修炼丹药，可连续吃十颗
            {
                UseButton.gameObject.SetActive(true);
                UseButton.GetComponentInChildren<Text>().text = "服用";
                //小于十个药材时只显示一颗服用按钮 否则显示十颗服用按钮
                if(num >= 10)
                {
                    // Shown only for ten or more, matching the ten that UseTenItem removes.
                    UseTenButton.gameObject.SetActive(true);
                }
            }
        }
        if(item.variety == Variety.QiTa)//杂项 可以使用的
        {
            int temp = (int)item.secondVariety;
            if (temp == 0)//明悟丹
            {
                UseButton.gameObject.SetActive(true);
                UseButton.GetComponentInChildren<Text>().text = "使用";
            }
        }
    }

    //使用物品 取决于物品类型
    public void UseItem()
    {
        // Acts on ChoosedItem by its variety. The GongFa branch returns early; the other branches
        // change storage or Person and then report through ItemUseConfirmPanel.
        Person person = Person.GetInstance();
        if (ChoosedItem.variety == Variety.GongFa)
        {
            // Only one GongFa can be practised at a time. If one is already set, the alert opens
            // and nothing else changes.
            if (person.gongfaUsing == null)//如果还没有修炼功法
            {
                // Marks the item as not for sale, so GetCanSaleItemInfoListByVariety leaves it
                // out.
                ChoosedItem.canSale = false;
                WuJiInfo info = new WuJiInfo();
                info.wuji = ChoosedItem.itsWuJi;
                person.gongfaUsing = info;//复制数值（一层自动启动）
                UseButton.interactable = false;//置为不可使用
                UseButton.GetComponentInChildren<Text>().text = "已修";//文本显示
                // The first level's power is added to cultivationSpeed at once, truncated to int.
                Person.GetInstance().cultivationSpeed += (int)(ChoosedItem.itsWuJi.powerArr[0]);
            }
            else
            {
                AlertDialog.SetActive(true);//打开提示窗口
                AlertDialog.GetComponentInChildren<Text>().text = "需要先将当前主修功法散功, \n才能转修其他功法";
            }
            return;
        }
        if (ChoosedItem.variety == Variety.WuJi)//学习武技
        {
            WuJiInfo info = new WuJiInfo();
            info.wuji = ChoosedItem.itsWuJi;
            // Appended without a check of its own. CheckWuJiItemIfLearned in ShowItemDescription
            // disables the button for a WuJi already learned.
            person.wujiInfoList.Add(info);
            UseButton.interactable = false;
            UseButton.GetComponentInChildren<Text>().text = "已学";
        }
        if (ChoosedItem.variety == Variety.DanYao)//吃丹药
        {
            // One pill is removed and the grid redrawn with the stored filter before the effect is
            // applied.
            SubstractItemToStorage(ChoosedItem, 1, person.storageList);
            RefreshNewItem(ChoosedVariety);

            if ((int)ChoosedItem.secondVariety == 0)//晋阶丹药
            {
                // Each repeat of the same level halves the gain: addProba = base / 2^(n-1),
                // truncated. Example: a base of 20 gives 20, then 10, then 5, then 2 on the fourth
                // pill.
                person.probabilityEatenTimesArr[ChoosedItem.addProbaLevel]++;
                int n = person.probabilityEatenTimesArr[ChoosedItem.addProbaLevel];//该丹药服用次数
                int addProba = (int)(person.probabilityCaiLiaoArr[ChoosedItem.addProbaLevel] / Mathf.Pow(2, (n - 1)));
                person.probabilityArr[ChoosedItem.addProbaLevel] += addProba;
                // Shows the chance for the level after fieldIndex, which need not be the
                // addProbaLevel entry just raised.
                LevelUpProbability.text = person.probabilityArr[person.fieldIndex + 1] + "%";
                ItemUseConfirmPanel.SetActive(true);
                // Substring(0, 2) takes the first two characters of the level name, so each name
                // must be at least two characters long.
                ItemUseConfirmInfo.text = "晋阶" + person.fieldTextArr[ChoosedItem.addProbaLevel].Substring(0, 2) + "的概率提升了" + addProba + "%";
            }
            if (ChoosedItem.secondVariety == global::SecondVariety.one)//修炼丹药
            {
                long amount = ChoosedItem.addFieldLingQi;
                PersonController.instance.ShowLingQiAddAmountToField(amount);
                ItemUseConfirmPanel.SetActive(true);
                ItemUseConfirmInfo.text = "灵气增加了" + amount;
            }
        }
        if (ChoosedItem.variety == Variety.QiTa)//使用杂项
        {
            // Consumes the whole count passed to ShowItemDescription, not just one.
            SubstractItemToStorage(ChoosedItem, ChoosedItemNum, person.storageList);
            RefreshNewItem(ChoosedVariety);
            if ((int)ChoosedItem.secondVariety == 0)//明悟丹
            {
                // Adds one point per item consumed. Example: a ChoosedItemNum of 3 adds 3.
                person.wuxueGanWu += ChoosedItemNum;
                ItemUseConfirmPanel.SetActive(true);
                ItemUseConfirmInfo.text = "获得了" + ChoosedItemNum + "点武学感悟";
            }
        }

    }

    //连续服用十颗药
    public void UseTenItem()
    {
        // Removes ten of ChoosedItem and grants ten times addFieldLingQi when secondVariety is
        // one. A DanYao of any other kind is still removed, with no effect shown.
        if (ChoosedItem.variety == Variety.DanYao)//丹药
        {
            SubstractItemToStorage(ChoosedItem, 10, Person.GetInstance().storageList);
            RefreshNewItem(ChoosedVariety);

            if (ChoosedItem.secondVariety == global::SecondVariety.one)//修炼丹药
            {
                long amount = ChoosedItem.addFieldLingQi * 10;
                PersonController.instance.ShowLingQiAddAmountToField(amount);
                ItemUseConfirmPanel.SetActive(true);
                ItemUseConfirmInfo.text = "灵气增加了" + amount;
            }
        }
    }

    //查看每种武技是不是已经被学习了
    public bool CheckWuJiItemIfLearned(Item item)
    {
        // Matches on wujiName rather than on the reference, so a different Item that carries a
        // WuJi with the same name counts as learned.
        Person person = Person.GetInstance();
        bool ifLearned = false;
        foreach(WuJiInfo info in person.wujiInfoList)
        {
            if (item.itsWuJi.wujiName.Equals(info.wuji.wujiName))
            {
                ifLearned = true;
                break;
            }
        }
        return ifLearned;
    }

    public void SetFirstButtonFunc()
    {
        Person person = Person.GetInstance();
        if (person.shenshiLeft < ChoosedItem.needSpirit)
        {
            AlertDialog.SetActive(true);
            AlertDialog.GetComponentInChildren<Text>().text = "剩余可用神识不足以将这件装备设为起手, \n" +
                "您可以减少其他装备或武技的神识占用,\n然后再来把这件装备设为起手装备";
            return;
        }
        if (ChoosedItem.variety == Variety.WuQi)//武器可以设置为起手
        {
            if(person.WuQiFirst != null)//之前有装备武器 先脱下
            {
                person.shenshiLeft += person.WuQiFirst.needSpirit;
            }
            person.WuQiFirst = ChoosedItem;
            CancelFirstButton.SetActive(true);
            SetFirstButton.SetActive(false);
        }
        person.shenshiLeft -= ChoosedItem.needSpirit;
    }

    public void CancelFirstButtonFunc()//卸下装备，归还神识
    {
        // Returns needSpirit for any variety, but only a WuQi item clears WuQiFirst.
        Person person = Person.GetInstance();
        if (ChoosedItem.variety == Variety.WuQi)//如果是武器 则取消起手
        {
            person.WuQiFirst = null;
            CancelFirstButton.SetActive(false);
            SetFirstButton.SetActive(true);
        }
        person.shenshiLeft += ChoosedItem.needSpirit;
    }

    public int[] GetLingShiArr()//获取Person中的灵石数量
    {
        int[] LingShiArr = new int[4];
        Person person = Person.GetInstance();
        int n = 0;
        for (int i = 0; i < person.storageList.Count; i++)
        {
            if (person.storageList[i].item.variety == Variety.HuoBi)
            {
                if (person.storageList[i].item.itemName.Equals("极品灵石"))
                {
                    LingShiArr[0]=(person.storageList[i].num);
                    n++;
                }
                else if (person.storageList[i].item.itemName.Equals("上品灵石"))
                {
                    LingShiArr[1]=(person.storageList[i].num);
                    n++;
                }
                else if (person.storageList[i].item.itemName.Equals("中品灵石"))
                {
                    LingShiArr[2]=(person.storageList[i].num);
                    n++;
                }
                else if (person.storageList[i].item.itemName.Equals("下品灵石"))
                {
                    LingShiArr[3]=(person.storageList[i].num);
                    n++;
                }
                if (n == 4) break;
            }
        }
        
        return LingShiArr;
    }

    public void UpdateLingShiArr(long amount,bool ifAdd)//加或者减
    {
        Person person = Person.GetInstance();
        int[] LingShiArrTemp=new int[4];
        int [] oldArr = GetLingShiArr();
        // oldArr[3] has a unit of 1, so it is added directly. Each int times long product is a
        // long, so the products are not limited to the int range.
        long tempAmount = oldArr[0] * LingShiKind[0] + oldArr[1] * LingShiKind[1] + oldArr[2] * LingShiKind[2] + oldArr[3];
        long changedAmount = (ifAdd)?(tempAmount + amount):(tempAmount - amount);//操作之后的新值
        // Each count is cast to int, and index 0 takes everything at or above LingShiKind[0].
        LingShiArrTemp[0] =(int)(changedAmount / LingShiKind[0]);
        LingShiArrTemp[1] = (int)((changedAmount - LingShiArrTemp[0] * LingShiKind[0]) / LingShiKind[1]);
        LingShiArrTemp[2] = (int)((changedAmount - LingShiArrTemp[0] * LingShiKind[0] - LingShiArrTemp[1] * LingShiKind[1]) / LingShiKind[2]);
        LingShiArrTemp[3] = (int)(changedAmount - LingShiArrTemp[0] * LingShiKind[0] - LingShiArrTemp[1] * LingShiKind[1] - LingShiArrTemp[2] * LingShiKind[2]);

        int n = 0;//编历灵石数量
        bool ifHaveJiPinLingShi = false;
        bool ifHaveShangPinLingShi = false;
        bool ifHaveZhongPinLingShi = false;
        bool ifHaveXiaPinLingShi = false;//是否有此种灵石
        for (int i = 0; i < person.storageList.Count; i++)
        {
            if (person.storageList[i].item.variety == Variety.HuoBi)
            {
                if (person.storageList[i].item.itemName.Equals("极品灵石"))
                {
                    ifHaveJiPinLingShi = true;
                    if (LingShiArrTemp[0] == 0)
                    {
                        person.storageList.Remove(person.storageList[i]);//为0则移除
                        // Step back because Remove moved the next entry into index i.
                        i--;
                    }
                    else
                        person.storageList[i].num = LingShiArrTemp[0];
                    n++;
                }
                else if (person.storageList[i].item.itemName.Equals("上品灵石"))
                {
                    ifHaveShangPinLingShi = true;
                    if (LingShiArrTemp[1] == 0)
                    {
                        person.storageList.Remove(person.storageList[i]);
                        i--;
                    }
                    else
                        person.storageList[i].num = LingShiArrTemp[1];
                    n++;
                }
                    
                else if (person.storageList[i].item.itemName.Equals("中品灵石"))
                {
                    ifHaveZhongPinLingShi = true;
                    if (LingShiArrTemp[2] == 0)
                    {
                        person.storageList.Remove(person.storageList[i]);
                        i--;
                    }
                    else
                        person.storageList[i].num = LingShiArrTemp[2];
                    n++;
                }
                else if (person.storageList[i].item.itemName.Equals("下品灵石"))
                {
                    ifHaveXiaPinLingShi = true;
                    if (LingShiArrTemp[3] == 0)
                    {
                        person.storageList.Remove(person.storageList[i]);
                        i--;
                    }
                    else
                        person.storageList[i].num = LingShiArrTemp[3];
                    n++;
                }
                    
                // n counts the matched kinds; the scan ends once all four have been visited.
                if (n == 4) break;
            }
        }

        //以上消去有和为0的灵石数量

        //如果不存在种类的物品 则额外添加
        if (!ifHaveJiPinLingShi && LingShiArrTemp[0]!=0)
        {
            // A kind with a nonzero count but no existing entry is created from LingShiList, and
            // AddItemToStorage saves on each such call.
            AddItemToStorage(LingShiList[0], LingShiArrTemp[0], person.storageList);
        }
        if (!ifHaveShangPinLingShi && LingShiArrTemp[1] != 0)
        {
            AddItemToStorage(LingShiList[1], LingShiArrTemp[1], person.storageList);
        }
        if (!ifHaveZhongPinLingShi && LingShiArrTemp[2] != 0)
        {
            AddItemToStorage(LingShiList[2], LingShiArrTemp[2], person.storageList);
        }
        if (!ifHaveXiaPinLingShi && LingShiArrTemp[3] != 0)
        {
            AddItemToStorage(LingShiList[3], LingShiArrTemp[3], person.storageList);
        }
    }
    /// <summary>
    /// Base units per stone, with index 0 largest. Each of the lower three is worth 1000 of the
    /// next kind down, while index 0 is worth 10,000 of index 1.
    /// </summary>
    public static long[] LingShiKind = new long[] { 10000000000, 1000000, 1000, 1 };//极品灵石代表一百亿，上品一百万，中品一千，下品一块
    /// <summary>
    /// Names in the same order as the indices of GetLingShiArr and LingShiKind.
    /// </summary>
    public static string[] LingShiString = new string[] { "极品灵石", "上品灵石", "中品灵石", "下品灵石" };
    
    /// <summary>
    /// Returns the storage entries themselves, not copies, for one variety with canSale set.
    /// Changing num on a result changes storage.
    /// </summary>
    public List<ItemInfo> GetCanSaleItemInfoListByVariety(Variety vari)
    {
        List<ItemInfo> list = new List<ItemInfo>();
        Person person = Person.GetInstance();
        for(int i = 0; i < person.storageList.Count; i++)
        {
            if(vari == person.storageList[i].item.variety && person.storageList[i].item.canSale == true)
            {
                list.Add(person.storageList[i]);
            }
        }
        return list;
    }
}
