// The callbacks of the Lua-driven scroll lists that Lua functions are bridged to.

public delegate void AfterContentUpdateFunc();

public delegate void OutBoundFunc();

public delegate void StopScrollFunc();

public delegate void ScrollToBorderDelegate();

public delegate void RecoverFunc(int index);

public delegate int RenderFunc(int index);

/// <summary>
/// A scroll rect whose children Lua updates; only its child-update callback is named in the code.
/// </summary>
public class LoopScrollRectLua
{
    public delegate void UpdateLoopChildDelegate(int index, int dataIndex);
}
