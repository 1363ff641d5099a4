using GME;

namespace Obf_l
{
	/// <summary>
	/// 
	///        separate jitter buffer扩展参数
	///        
	/// </summary>
	public class JitterBufferParam
	{
		/// <summary>
		/// <para> deviceName </para>
		/// </summary>
		public string DeviceName;

		/// <summary>
		/// <para> network quality </para>
		/// </summary>
		public ITMG_NETWORK_QUALITY NetworkQuality;

		/// <summary>
		/// <para> network max delay </para>
		/// </summary>
		public int MaxDelay;

		/// <summary>
		/// <para> jittter peak </para>
		/// </summary>
		public int JitterPeak;

		/// <summary>
		/// Like every field here, Option keeps its type default until assigned, since the
		/// constructor sets nothing; ints start at 0.
		/// </summary>
		public int Option;

		/// <summary>
		///
		///            默认构造函数        
		///            
		/// </summary>
		public JitterBufferParam()
		{
		}
	}
}
