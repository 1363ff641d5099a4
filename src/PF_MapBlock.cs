/// <summary>
/// A map block PF_AStar keeps while a map is loaded; it holds no data of its own here.
/// </summary>
public class PF_MapBlock
{
}
