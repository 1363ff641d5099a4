/// <summary>
/// A drop-down list; only its list-state callback is named in the code.
/// </summary>
public class DropDownNew
{
    public delegate bool OnDropDownListStateChange(int index);
}
