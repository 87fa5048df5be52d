//物品一级分类，与储物界面的分类开关对应
public enum Variety
{
    /// <summary>
    /// Same names and order as the toggles Program creates after Total.
    /// </summary>
    WuQi, GongFa, WuJi, DanYao, HuoBi, CaiLiao, ZhenFaFuLu, LingChong, KuiLei, XinWu, QiTa
}
