/*
 * Keeps a fixed, read-only list of assembly file names beside an empty instance method,
 * RefMethods, which does nothing when called. The list is built once, by the static initializer,
 * the first time the class is used.
 */
using System.Collections.Generic;
using UnityEngine;

public class AOTGenericReferences : MonoBehaviour
{
    // 通过这个函数，给裁剪工具传递必须保留的代码，将工具生成的link.xml重定向到Assets/link.xml，不能修改这里！
    public void RefMethods()
    {
    }

    /// <summary>
    /// Typed as IReadOnlyList, so callers get only indexing, Count and enumeration; each name
    /// carries the .dll extension and is kept exactly as spelled.
    /// </summary>
    public static readonly IReadOnlyList<string> PatchedAOTAssemblyList = new List<string>
    {
        "Cinemachine.dll",
        "Google.Protobuf.dll",
        "HappyEngine.Resource.dll",
        "Happyengine.Base.Runtime.dll",
        "Happyengine.QualitySystem.Runtime.dll",
        "Happyengine.UI.Framework.dll",
        "Newtonsoft.Json.dll",
        "Render.dll",
        "System.Core.dll",
        "System.Runtime.CompilerServices.Unsafe.dll",
        "System.dll",
        "TencentIMSDK.dll",
        "Unity.Collections.dll",
        "Unity.InputSystem.dll",
        "Unity.RenderPipelines.Core.Runtime.dll",
        "UnityEngine.AndroidJNIModule.dll",
        "UnityEngine.CoreModule.dll",
        "UnityEngine.JSONSerializeModule.dll",
        "UnityEngine.UI.dll",
        "ZString.dll",
        "mscorlib.dll",
        "spine-csharp.dll"
    };
}
