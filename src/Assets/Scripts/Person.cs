/*
 * Player state shared through a lazily created static instance: Program displays its stats,
 * PersonController adds lingQi, and GameSaveManager saves storageList. The five-element arrays are
 * indexed by realm, in the order of fieldTextArr.
 */
using System.Collections.Generic;

//玩家状态，新游戏的初始值
public class Person
{
    public static Person instance;
    public List<ItemInfo> storageList = new List<ItemInfo>();//持有物品
    public Item WuQiFirst;//起手武器
    public int shenshiLeft = 100;//剩余神识
    public WuJiInfo gongfaUsing;//主修功法
    public List<WuJiInfo> wujiInfoList = new List<WuJiInfo>();//已学武技
    public int cultivationSpeed = 1;//修炼速度
    public long lingQi;//灵气
    public int wuxueGanWu;//武学感悟
    public int fieldIndex;//当前境界
    public string[] fieldTextArr = new string[] { "练气期", "筑基期", "结丹期", "元婴期", "化神期" };//境界
    /// <summary>
    /// Only realm 0 (练气期) starts at 100%; realms 1 to 4 start at 0%.
    /// </summary>
    public int[] probabilityArr = new int[] { 100, 0, 0, 0, 0 };//晋阶到各境界的概率(%)
    public int[] probabilityCaiLiaoArr = new int[] { 0, 40, 30, 20, 10 };//晋阶丹药第一次服用提升的概率
    public int[] probabilityEatenTimesArr = new int[5];//各境界晋阶丹药服用次数

    public static Person GetInstance()
    {
        if (instance == null)
            instance = new Person();
        return instance;
    }
}
