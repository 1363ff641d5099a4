using System.Runtime.InteropServices;

namespace Obf_l
{
	/// <summary>
	/// Loads the native gmesdk library once, before the first call into it.
	/// </summary>
	public class Obf_MD
	{
		private static bool loaded;

		public static void Obf_fmA()
		{
			if (loaded)
			{
				return;
			}
			loaded = true;
			NativeLibrary.TryLoad("gmesdk", typeof(Obf_MD).Assembly, null, out _);
		}
	}
}
