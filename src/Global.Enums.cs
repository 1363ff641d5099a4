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

    /// <summary>
    /// Max stays last so it equals the number of events before it.
    /// </summary>
    Max,
}
