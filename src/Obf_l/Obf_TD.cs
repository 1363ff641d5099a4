/*
 * Declares a flat table of named codes as public static int fields plus one string, with no
 * methods or behaviour of its own. The integers fall into separate bands: 0 and 1, then groups in
 * the 1000s, 4000s, 5000s, 6999, 7000s, 8000s, 10001, 12000s, 20000s, 32000s and 700000s. None of
 * the fields is const or readonly, so any code can reassign one, and every later reader then sees
 * the new value.
 */
using System.Runtime.CompilerServices;

namespace Obf_l
{
	public class Obf_TD
	{
		public static int Obf_zFA = 0;

		public static int Obf_ZFA = 1;

		/// <summary>
		/// 1000 through 1009 run without gaps; this band then jumps to 1101, 1201, 1202 and 1301.
		/// </summary>
		public static int Obf_agA = 1000;

		public static int Obf_AgA = 1001;

		public static int Obf_bgA = 1002;

		public static int Obf_BgA = 1003;

		public static int Obf_cgA = 1004;

		public static int Obf_CgA = 1005;

		public static int Obf_dgA = 1006;

		public static int Obf_DgA = 1007;

		public static int Obf_egA = 1008;

		public static int Obf_EgA = 1009;

		public static int Obf_fgA = 1101;

		public static int Obf_FgA = 1201;

		public static int Obf_ggA = 1202;

		public static int Obf_GgA = 1301;

		public static int Obf_hgA = 10001;

		/// <summary>
		/// 4097 to 4101 are consecutive, then the run skips to 4105 and 4106.
		/// </summary>
		public static int Obf_HgA = 4097;

		public static int Obf_igA = 4098;

		public static int Obf_IgA = 4099;

		public static int Obf_jgA = 4100;

		public static int Obf_JgA = 4101;

		public static int Obf_kgA = 4105;

		public static int Obf_KgA = 4106;

		public static int Obf_lgA = 20484;

		public static int Obf_LgA = 20486;

		public static int Obf_mgA = 7001;

		public static int Obf_MgA = 7002;

		public static int Obf_ngA = 7004;

		public static int Obf_NgA = 7006;

		public static int Obf_ogA = 7007;

		public static int Obf_OgA = 7008;

		public static int Obf_pgA = 7009;

		public static int Obf_PgA = 7010;

		public static int Obf_qgA = 7011;

		public static int Obf_QgA = 7012;

		/// <summary>
		/// Declaration order does not follow numeric order: these values sit below the 4097 group
		/// declared earlier.
		/// </summary>
		public static int Obf_rgA = 4051;

		public static int Obf_RgA = 4053;

		public static int Obf_sgA = 4057;

		public static int Obf_SgA = 5001;

		public static int Obf_tgA = 5002;

		public static int Obf_TgA = 5003;

		public static int Obf_ugA = 6999;

		public static int Obf_UgA = 8193;

		public static int Obf_vgA = 8194;

		public static int Obf_VgA = 8195;

		public static int Obf_wgA = 8196;

		public static int Obf_WgA = 8197;

		public static int Obf_xgA = 8199;

		public static int Obf_XgA = 12288;

		public static int Obf_ygA = 12289;

		public static int Obf_YgA = 12290;

		public static int Obf_zgA = 12291;

		public static int Obf_ZgA = 12293;

		public static int Obf_aGA = 12294;

		public static int Obf_AGA = 12298;

		public static int Obf_bGA = 12299;

		public static int Obf_BGA = 32769;

		public static int Obf_cGA = 32770;

		public static int Obf_CGA = 32772;

		public static int Obf_dGA = 32776;

		public static int Obf_DGA = 32784;

		public static int Obf_eGA = 32785;

		public static int Obf_EGA = 32786;

		public static int Obf_fGA = 32789;

		/// <summary>
		/// 700004, 700008 and 700016 lie 4, 8 and 16 above 700000, each offset double the one
		/// before.
		/// </summary>
		public static int Obf_FGA = 700004;

		public static int Obf_gGA = 700008;

		public static int Obf_GGA = 700016;

		/// <summary>
		/// This is the only non-integer entry, and like the rest it is a mutable static field.
		/// </summary>
		public static string Obf_hGA = "local";
	}
}
