namespace IxdeVio.Base
{
    /// <summary>
    /// Channels are numbered from 0; the comments name what each one plays.
    /// </summary>
    public enum VideoChannel
    {
        /// <summary>
        /// 表情包
        /// </summary>
        Main = 0,
        
        /// <summary>
        /// CG动画
        /// </summary>
        Secondary = 1,
        
        /// <summary>
        /// Loading
        /// </summary>
        Loading = 2
    }
}
