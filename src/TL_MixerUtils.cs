/*
 * Shared helpers for the Timeline mixers. They find or create the main virtual camera and cache it
 * in a static field, fetch the camera object named "Main Camera", set a layer over a whole
 * hierarchy, and walk a child path by names.
 */
using System.Collections.Generic;
using XLua;
using Cinemachine;
using UnityEngine;

public static class TL_MixerUtils
{
    public struct BindingInfo
    {
        public bool destroyCamerasOnEnd;
        public GameObject rootObject;
        public GameObject targetObject;
        public string trackName;
        public string bindingName;
        public List<string> binderNames;
    }

    private static CinemachineVirtualCamera s_mainVirtualCamera;

    public static CinemachineVirtualCamera GetMainVirtualCamera()
    {
        // Unity's overloaded null check also treats a destroyed camera as null, so a destroyed
        // cache leads to a fresh search.
        if (s_mainVirtualCamera != null)
        {
            return s_mainVirtualCamera;
        }
        CinemachineVirtualCamera mainCinemachine = null;
        var cm = Object.FindObjectsOfType<CinemachineVirtualCamera>();
        for (int i = 0; i < cm.Length; i++)
        {
            if (cm[i].name == Obf_lB.Obf_tt)
            {
                mainCinemachine = cm[i];
                break;
            }
        }
        // If no active virtual camera has the name in Obf_lB.Obf_tt, one is created under that
        // name so later searches find it.
        if (mainCinemachine == null)
        {
            GameObject go = new GameObject(Obf_lB.Obf_tt);
            mainCinemachine = go.AddComponent<CinemachineVirtualCamera>();
        }
        s_mainVirtualCamera = mainCinemachine;
        return mainCinemachine;
    }
    public static Camera GetMainCamera()
    {
        // Requires an active GameObject named exactly "Main Camera" that has a Camera component.
        return GameObject.Find("Main Camera").GetComponent<Camera>();
    }
    public static void SetLayerRecursively(GameObject target, int layer)
    {
        target.layer = layer;
        foreach (Transform child in target.transform)
        {
            SetLayerRecursively(child.gameObject, layer);
        }
    }

    /// <summary>
    /// 通过名字链查找物体
    /// </summary>
    /// <param name="target">查询的目标</param>
    /// <param name="binderNames">名字列表</param>
    public static GameObject FindByNameChain(GameObject target, List<string> binderNames)
    {
        if (target == null)
        {
            return null;
        }
        if (binderNames == null)
        {
            return target;
        }
        var transform = target.transform;
        // Each name selects the next child from the previous step; for ["Body", "Head"] the result
        // is target/Body/Head, and a missing link yields null. A null or empty list returns target
        // itself.
        for (int i = 0; i < binderNames.Count; i++)
        {
            if (transform == null)
            {
                break;
            }
            transform = transform.Find(binderNames[i]);
        }
        if (transform != null)
        {
            return transform.gameObject;
        }
        return null;
    }
}
