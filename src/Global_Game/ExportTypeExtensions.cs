namespace Global_Game
{
    public static class ExportTypeExtensions
    {
        /// <summary>
        /// The name an export type goes by as an enum member: the last part of its dotted type name,
        /// so "UnityEngine.UI.Image" gives "Image".
        /// </summary>
        public static string ExportTypeToEnumName(this string exportType)
        {
            if (string.IsNullOrEmpty(exportType))
                return exportType;
            return exportType.Substring(exportType.LastIndexOf('.') + 1);
        }
    }
}
