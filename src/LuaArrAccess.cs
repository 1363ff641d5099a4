/// <summary>
/// Adds no members of its own; all its behavior comes from NW_ArrayMemoryShareAccess.
/// </summary>
public class LuaArrAccess : NW_ArrayMemoryShareAccess
{
}
