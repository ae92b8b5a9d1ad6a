/// <summary>
/// 每个瓦片上的价值元素结构 
/// </summary>
public class ItemCellInfo
{
}
