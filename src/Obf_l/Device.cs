namespace Obf_l
{
	/// <summary>
	/// <para> 设备 </para>
	/// </summary>
	public class Device
	{
		/// <summary>
		/// <para> 设备GUID </para>
		/// </summary>
		public string DeviceId;

		/// <summary>
		/// <para> 设备名称 </para>
		/// </summary>
		public string DeviceName;

		/// <summary>
		/// 
		///         初始化
		///         
		/// </summary>
		/// <param name="deviceID">设备GUID</param>
		/// <param name="deviceName">设备名称</param>
		public Device(string deviceID, string deviceName)
		{
			// Both values are stored as passed, without checks, so null or empty strings reach the
			// fields unchanged.
			DeviceId = deviceID;
			DeviceName = deviceName;
		}
	}
}
