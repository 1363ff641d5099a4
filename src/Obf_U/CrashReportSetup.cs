/*
 * Runs a one-time setup: it passes Obf_xg.Obf_ygC the Log level when DebugLogEnabled is set and
 * Error otherwise, then passes a fixed message to Obf_xg.Obf_YgC.
 */
namespace Obf_U
{
	public class CrashReportSetup
	{
		public static void Initialize()
		{
			if (CrashReportSetup.initialized)
			{
				return;
			}
			CrashReportSetup.initialized = true;
			if (CrashReportSetup.DebugLogEnabled)
			{
				Obf_xg.Obf_ygC(Obf_xg.Level.Log);
			}
			else
			{
				Obf_xg.Obf_ygC(Obf_xg.Level.Error);
			}
			Obf_xg.Obf_YgC("UQM initialed !");
		}

		public const string LibraryName = "CrashSight64";

		public static bool DebugLogEnabled = true;

		private static bool initialized;
	}
}
