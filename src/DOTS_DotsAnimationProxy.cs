/*
 * Exposes Lua lifecycle hooks: initialization does nothing, and release shuts down the animation
 * manager singleton.
 */
using UnityEngine;
using IxdeVio.DOTSAnimation;
using Unity.Mathematics;
using System;
using Unity.Collections;
using IxdeVio.Base;
using XLua;
using Object = UnityEngine.Object;

public class DOTS_DotsAnimationProxy
{
    public static void OnLuaInit()
    {
    }

    public static void OnLuaRelease()
    {
        // The null-conditional call skips release when no manager instance exists.
        DOTSAnimationManager.Instance?.Release();
    }
}
