using UnityEngine;

//物品数据
public class Item : ScriptableObject
{
    public string itemName;//物品名称
    public string itemImage;//图片在Resources中的路径
    public string itemDesc;//物品描述
    public Variety variety;//一级分类
    public SecondVariety secondVariety;//二级分类
    public int rareLevel;//三级分类(稀有度)
    public int wuQivariety;//武器类型
    public bool canUse;//能否使用
    public bool canSale;//能否出售
    public int needSpirit;//装备占用的神识
    public WuJi itsWuJi;//功法、武技的内容
    public int addProbaLevel;//晋阶丹药提升哪个境界的晋阶概率
    public long addFieldLingQi;//修炼丹药增加的灵气
}
