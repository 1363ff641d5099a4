/// <summary>
/// Whether a typed character is accepted (a Lua function can stand as one).
/// </summary>
public delegate bool IsValidFunc(char c);
