/*
 * A static bridge that Lua calls to drive mesh-based HUD panels. InitMeshuiMgr must run first: it
 * initializes the node pool singleton, caches the MeshUIManager singleton in a static field and
 * hands the manager the Lua click callback, and every other method reads that cached field. Most
 * setters look up a panel by id and a node by index, apply the change, and mark the panel dirty
 * only when the node's setter returns true, so unchanged values trigger no rebuild.
 * UnInitMeshuiMgr shuts down the manager first and the node pool second, the reverse of the init
 * order.
 */
using System;
using System.Collections.Generic;
using HappyEngine.Base;
using HUDUber;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace HUDUber
{
[LuaWhiteList]
public class MeshUIUtils
{
    /// <summary>
    /// Stays null until InitMeshuiMgr runs, and no wrapper checks it, so calling any of them before
    /// init throws a NullReferenceException.
    /// </summary>
    private static MeshUIManager MeshUIManagerInst = null;

    /// <summary>
    /// Returned by GetRectWH when no node is found for the id and index.
    /// </summary>
    private static readonly Vector2	Vec2Zero = Vector2.zero;

    [LuaExportWhiteList]
    public static void InitMeshuiMgr(Action<int, int> kLuaFun)
    {
        // The pool is initialized before the manager and shut down after it in UnInitMeshuiMgr.
        SingletonMonoBehaviour<MeshUINodePool>.Instance.Init();
        
        MeshUIManagerInst = SingletonMonoBehaviour<MeshUIManager>.Instance;
        MeshUIManagerInst.Init();
        // The manager keeps this delegate so that clicks can be passed back to Lua as two ints.
        MeshUIManagerInst.SetDispatchClickFun(kLuaFun);
    }

    [LuaExportWhiteList]
    public static void UnInitMeshuiMgr()
    {
        MeshUIManagerInst.UnInit();

        SingletonMonoBehaviour<MeshUINodePool>.Instance.UnInit();
    }

    [LuaExportWhiteList]
    public static int AddMeshUI(Transform kUnitRoot, int kResIndex)
    {
        // Returns the manager's result unchanged; Lua passes this int back as iMeshUIId to the
        // other wrappers.
        return MeshUIManagerInst.AddMeshUI(kUnitRoot, kResIndex);
    }

    [LuaExportWhiteList]
    public static void RemoveMeshUI(int iMeshUIId)
    {
        MeshUIManagerInst.RemoveMeshUI(iMeshUIId);
    }

    [LuaExportWhiteList]
    public static void SetText(int iMeshUIId, int iNodeIdx, string text)
    {
        Panel kPanel = MeshUIManagerInst.GetPanel(iMeshUIId);
        Graphic kNode = MeshUIManagerInst.GetNode(kPanel, iNodeIdx);
        // kPanel is not null-checked here; SetDirty is reached only when GetNode returned a node
        // and SetText reported a change.
        if (kNode != null && kNode.SetText(text))
        {
            kPanel.SetDirty(true);
        }
    }

    [LuaExportWhiteList]
    public static void SetTextById(int iMeshUIId, int iNodeIdx, long iStrId)
    {
        Panel kPanel = MeshUIManagerInst.GetPanel(iMeshUIId);
        Graphic kNode = MeshUIManagerInst.GetNode(kPanel, iNodeIdx);
        // The localized string is fetched before the node check, so the lookup runs even when the
        // node is missing.
        string kText = LanguageMain.GetText(iStrId);
        if (kNode != null && kNode.SetText(kText))
        {
            kPanel.SetDirty(true);
        }
    }

    [LuaExportWhiteList]
    public static void SetColor(int iMeshUIId, int iNodeIdx, Color color)
    {
        // Uses the id-based GetNode overload and never marks the panel dirty, unlike the text,
        // size and layout setters.
        Graphic kNode = MeshUIManagerInst.GetNode(iMeshUIId, iNodeIdx);
        if (kNode != null)
        {
            kNode.SetColor(color);
        }
    }
   
    [LuaExportWhiteList]
    public static void SetColorNogc(int iMeshUIId, int iNodeIdx,float r,float  g, float b, float a)
    {
        Graphic kNode = MeshUIManagerInst.GetNode(iMeshUIId, iNodeIdx);
        if (kNode != null)
        {
            // Lua passes the four components as plain floats, and the Color is built here on the
            // C# side.
            kNode.SetColor(new Color(r, g, b,a));
        }
    }
   
    [LuaExportWhiteList]
    public static void SetFontSize(int iMeshUIId, int iNodeIdx, int iFontSize)
    {
        Panel kPanel = MeshUIManagerInst.GetPanel(iMeshUIId);
        Graphic kNode = MeshUIManagerInst.GetNode(kPanel, iNodeIdx);
        if (kNode != null && kNode.SetFontSize(iFontSize))
        {
            kPanel.SetDirty(true);
        }
    }

    [LuaExportWhiteList]
    public static void SetImage(int iMeshUIId, int iNodeIdx, long iResId)
    {
        Graphic iNode = MeshUIManagerInst.GetNode(iMeshUIId, iNodeIdx);
        if (iNode != null)
        {
            // The Lua id is the handle id of an earlier load; it is looked up with no range check.
            HappyEngine.Runtime.NewRuntimeSystem.ResHandle kResHandle = UT_ResourceLoadManager.Instance.GetHandle(iResId);
            if (kResHandle != null)
            {
                // The as-cast yields null for any asset that is not a Sprite, which falls through
                // to the error log below.
                Sprite tex = kResHandle.Asset as Sprite;
                if(tex != null)
                {
                    iNode.SetImage(tex, tex.name);
                    return;
                }
                
                // Reached only when a handle exists but its asset is not a Sprite; a missing
                // handle returns without logging.
                Debug.LogError($" Failed Get Texture2D  ResId {iResId}");
            }
        }
        else
        {
            // This branch runs when no node is found for the given id and index.
            Debug.Log($"sssssssssssssssssssssssss");
        }
    }

    [LuaExportWhiteList]
    public static  void ChangeLayout(int iMeshUIId, int iNodeIdx, int  eLayout)
    {
    	Panel kPanel = MeshUIManagerInst.GetPanel(iMeshUIId);
    	Graphic kNode = MeshUIManagerInst.GetNode(kPanel, iNodeIdx);
    	// The int from Lua is cast directly to Layout.LayoutType, with no check that it names a
    	// defined value.
    	if (kNode != null && kNode.ChangeLayout((Layout.LayoutType)eLayout))
    	{
    		kPanel.SetDirty(true);
    	}
    }

    [LuaExportWhiteList]
    public static void SetActive(int iMeshUIId, int iNodeIdx, bool bActive)
    {
        Panel kPanel = MeshUIManagerInst.GetPanel(iMeshUIId);
        Graphic kNode = MeshUIManagerInst.GetNode(kPanel, iNodeIdx);
        if (kNode != null && kNode.SetActive(bActive))
        {
            kPanel.SetDirty(true);
        }
    }

    [LuaExportWhiteList]
    public static void SetActiveMask(int iMeshUIId, ulong iMask)
    {
        Panel kPanel = MeshUIManagerInst.GetPanel(iMeshUIId);
        if (kPanel == null)
        {
            return;
        }
        
        List<Graphic>  kNodeList = kPanel.m_kNodeList;
        int iCount = kNodeList.Count;
        bool bDirty = false;
        for (int i = 0; i < iCount;++i)
        {
            // Bit i of iMask drives node i of m_kNodeList; for example, mask 0b101 on three nodes
            // activates nodes 0 and 2 and deactivates node 1.
            bool bActive = (iMask & (1UL<<i)) != 0;
            Graphic kNode = kNodeList[i];
            if (kNode!=null && kNode.SetActive(bActive))
            {
                bDirty = true;
            }
            // Because the loop breaks here, nodes after index 0 keep whatever active state they
            // already had.
            if (i == 0 && !bActive)
            {
                // 说明整个面板都不显示，立刻终止，流程等效批量调用底层的SetMeshUINodeActive：
                // 先把整个m_iNodeBitMask置1，然后m_iNodeBitMask按bit和iNodes相与
                break;
            }
        }
        // The panel is marked dirty once after the loop rather than once per changed node.
        if (bDirty)
        {
            kPanel.SetDirty(true);
        }
    }

    [LuaExportWhiteList]
    public static void SetRectXY(int iMeshUIId,int iNodeIdx, float iPosX, float iPosY)
    {
        Panel kPanel = MeshUIManagerInst.GetPanel(iMeshUIId);
        Graphic kNode = MeshUIManagerInst.GetNode(kPanel,iNodeIdx);
        if (kNode != null && kNode.SetRectXY(iPosX, iPosY))
        {
            kPanel.SetDirty(true);
        }
    }

    [LuaExportWhiteList]
    public static void SetRectWH(int iMeshUIId,int iNodeIdx,int iWidth, int iHeight)
    {
        Panel kPanel = MeshUIManagerInst.GetPanel(iMeshUIId);
        Graphic kNode = MeshUIManagerInst.GetNode(kPanel, iNodeIdx);
        if (kNode != null && kNode.SetRectWH(iWidth, iHeight))
        {
            kPanel.SetDirty(true);
        }
    }
    
    [LuaExportWhiteList]
    public static Vector2 GetRectWH(int iMeshUIId,int iNodeIdx)
    {
        Graphic kNode = MeshUIManagerInst.GetNode(iMeshUIId, iNodeIdx);
        if (kNode != null)
        {
            // Reads the rect size the node already stores; nothing is refreshed or marked dirty
            // first.
            return kNode.m_kRect.size;
        }

        return Vec2Zero;
    }

    [LuaExportWhiteList]
    public static void SetAnchor(int iMeshUIId, int iNodeIdx, float fAnchorX, float fAnchorY)
    {
        Vector2 anchor = new Vector2(fAnchorX, fAnchorY);
        Panel kPanel = MeshUIManagerInst.GetPanel(iMeshUIId);
        Graphic kNode = MeshUIManagerInst.GetNode(kPanel,iNodeIdx);
        if (kNode != null && kNode.SetAnchor(anchor))
        {
            kPanel.SetDirty(true);
        }
    }

    [LuaExportWhiteList]
    public static void SetPivot(int iMeshUIId,int iNodeIdx, float fPivotX, float fPivotY)
    {
        Vector2 pivot = new Vector2(fPivotX, fPivotY);
        Panel kPanel = MeshUIManagerInst.GetPanel(iMeshUIId);
        Graphic kNode = MeshUIManagerInst.GetNode(kPanel,iNodeIdx);
        if (kNode != null && kNode.SetPivot(pivot))
        {
            kPanel.SetDirty(true);
        }
    }

    [LuaExportWhiteList]
    public static void Fade(int iMeshUIId,float fFadeStart, float fFadeEnd, float fFadeTime)
    {
        Panel kPanel = MeshUIManagerInst.GetPanel(iMeshUIId);
        if (kPanel != null)
        {
            // The fade runs on the panel itself, and this wrapper sets no dirty flag.
            kPanel.StartFade(fFadeStart,fFadeEnd,fFadeTime);
        }
    }

    [LuaExportWhiteList]
    public static void SetPanelTransparency(int iMeshUIId, float fTransparency)
    {
        Panel kPanel = MeshUIManagerInst.GetPanel(iMeshUIId);
        if (kPanel != null)
        {
            // Like Fade, this goes straight to the panel without a dirty flag.
            kPanel.SetPanelTransparency(fTransparency);
        }
    }
    
    [LuaExportWhiteList]
    public static void SetContentShowState(int iMeshUIId, int iNodeIdx, bool bState)
    {
        Graphic kNode = MeshUIManagerInst.GetNode(iMeshUIId, iNodeIdx);
        if (kNode != null)
        {
            // The setter's return value is ignored and the panel is not marked dirty.
            kNode.SetContentShowState(bState);
        }
    }

    [LuaExportWhiteList]
    public static void SetPanelRoot(int iMeshUIId, Transform kTrans)
    {
        MeshUIManagerInst.SetPanelRoot(iMeshUIId, kTrans);
    }

    [LuaExportWhiteList]
    public static void SetPanelPriority(int iMeshUIId, int iPriority)
    {
        Panel kPanel = MeshUIManagerInst.GetPanel(iMeshUIId);
        if (kPanel != null)
        {
            kPanel.m_iPriority = iPriority;
            // The field is written first so that RefreshPriority sees the new value.
            kPanel.RefreshPriority();
        }
    }

    [LuaExportWhiteList]
    public static void SetMeshCanvasRectVisible(bool isShow)
    {
        // Toggles the GameObject of the manager's canvas rect, which covers the whole mesh canvas
        // rather than one panel.
        MeshUIManagerInst.m_kCanvasRect.gameObject.SetActive(isShow);
    }

    [LuaExportWhiteList]
    public static void SetScene3DMode(bool bIs3D)
    {
        MeshUIManagerInst.SetScene3DMode(bIs3D);
    }

    [LuaExportWhiteList]
    public static void SetHud3DDistConfig(float fScaleMin, float fScaleMax, float fMaxDisplayDist)
    {
        MeshUIManagerInst.SetHud3DDistConfig(fScaleMin, fScaleMax, fMaxDisplayDist);
    }

    [LuaExportWhiteList]
    public static Hud3DDistanceConfig GetHud3DDistConfig()
    {
        return MeshUIManagerInst.m_kHud3DDistanceConfig;
    }
    
    [LuaExportWhiteList]
    public static void PlayAnim(int iMeshUIId, int iNodeIdx, string kAnim)
    {
        // The as-cast gives null for any node that is not an Image, so PlayAnim and StopAnim do
        // nothing for other Graphic types.
        Image kImage = MeshUIManagerInst.GetNode(iMeshUIId, iNodeIdx) as Image;
        if (kImage != null)
        {
            SingletonMonoBehaviour<MeshUIAnimManager>.Instance.PlayAnim(kImage, kAnim);
        }
    }

    [LuaExportWhiteList]
    public static void StopAnim(int iMeshUIId, int iNodeIdx, bool bForce = false)
    {
        Image kImage = MeshUIManagerInst.GetNode(iMeshUIId, iNodeIdx) as Image;
        if (kImage != null)
        {
            // bForce defaults to false and is passed unchanged to the animation manager.
            SingletonMonoBehaviour<MeshUIAnimManager>.Instance.StopAnim(kImage, bForce);
        }
    }
}
}
