/// <summary>
/// Path search outcomes: Success is 0, and 1 to 3 cover an unwalkable start, an unwalkable end, and
/// no path found.
/// </summary>
public enum PathFindResultEnum
{
    Success = 0,
    StartNotWalkable = 1,
    EndNotWalkable = 2,
    CantFindPath = 3,

}
