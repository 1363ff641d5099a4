namespace MonitorLib.GOT
{
    /// <summary>
    /// Each mode selects what the analyzer examines.
    /// </summary>
    public enum EAnalyzeType
    {
        ALLFUNC = 0,//所有线程方法全面分析(pf)
        DEFINEFUNC = 1,//分析指定线程方法(pf)
        PROFILESAMPLE = 2,//Unity ProfileSample分析(Sample)
        CONFIGFUNC = 3    //通过策划配置分析(CD)
    }
}// namespace MonitorLib.GOT
