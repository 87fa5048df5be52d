//武技或功法
public class WuJi
{
    public string wujiName;
    public int needSpirit;//占用神识
    public float prepareTime;//准备时间
    public int maxLevel;//层数
    public float[] powerArr;//每层的威力
}
