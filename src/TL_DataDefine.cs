/*
 * Holds the asset names and folder paths used for Timeline assets; the fields are static but not
 * readonly, so any code can reassign them.
 */
using UnityEngine;

public class TL_DataDefine
{
    public static string SZ_TimeLineEditorAssetName = "TlEditor";
    public static string SZ_TimeLineManagerAssetName = "TlManager";
    public static string SZ_TimeLineGroupAssetName = "TlGroup";
    public static string SZ_CutSenceCarmaAssetName = "CutSenceCarma";

    public static string[] TIMELINE_RESOURCE_PATH = new[] { "Editor", "Resources", "ArtRes", "Bundle", "UI", "Timeline", "Binding" };
    public static string TIMELINE_PATHFORMAT = $"Assets/Editor/Resources/ArtRes/Bundle/UI/TimeLine/Binding/";
    public static string TIMELINE_DIRECTORY = $"CutScene";
}
