/*
 * Names the kinds of resource a hot swap load can ask for, and declares the delegate that loads a
 * named resource of one kind and hands the result to a callback as object.
 */
using System;

public enum HotSwap_Res_Enum
{
    None = 0,
    SpriteAtlas = 1,
    OneSprite = 2,
}

public delegate void HotSwapLoadHandler(string resName, HotSwap_Res_Enum imageEnum, Action<object> callback);
