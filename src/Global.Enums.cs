using IxdeVio.Base;

/// <summary>
/// 全局事件类型,全局广播的事件，如bgm变换
/// </summary>
public enum GlobalEventType
{
    None,

    //变化语言包类型
    ChangeLanguage,

    //开启显示语言包key
    GMShowLanguageKey,
    //关闭显示语言包key
    GMHideLanguageKey,
    
    //全局特效请求
    PostEffectRequest,

    InitFihish,

    CommonRequest,

    ChangeQuality,

    // The game-flow events share these ids with the ones above; their argument classes fix them
    // (ReLoginEventArg 1, ReturnMainEventArg 2, ChgSelGameEventArg 3, Obf_PA 5, Obf_QA 6, Obf_qA 7).
    ReLogin = 1,
    ReturnMain = 2,
    ChgSelGame = 3,
    GameStart = 5,
    GoLaunch = 6,
    ReturnMMO = 7,

    /// <summary>
    /// Max stays last so it equals the number of events before it.
    /// </summary>
    Max,
}
