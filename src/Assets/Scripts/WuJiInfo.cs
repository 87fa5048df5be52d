//已学的武技、在修炼的功法
public class WuJiInfo
{
    /// <summary>
    /// The type of Person's gongfaUsing and wujiInfoList entries.
    /// </summary>
    public WuJi wuji;
}
