/// <summary>
/// 道具类型，存档中记为int
/// </summary>
public enum ToolType
{
    Normal,//小道具
    CanOpen,//大道具，可打开
    CanRead//可用放大镜查看
}
