// Stand-in for the in-house TextMesh Pro addition's reader of custom font data (TMPro.HappyEngineAddtion.CustomTMPReader): it holds the data it is given, valid when there is some, and frees it when it owns it.
using System.Runtime.InteropServices;
using HappyEngine.Base;
using HappyEngine.CustomAssetFormat;

namespace TMPro.HappyEngineAddtion
{
    public class CustomTMPReader : ICustomFormatReader
    {
        public CustomTMPReader(UnmanagedDataView dataView, bool ownsData)
        {
            DataView = dataView;
            OwnsData = ownsData;
        }

        public UnmanagedDataView DataView { get; private set; }
        public bool OwnsData { get; }
        public bool IsValid => !DataView.IsNull() && DataView.length > 0;

        public void Dispose()
        {
            if (OwnsData && !DataView.IsNull())
                Marshal.FreeHGlobal(DataView.pointer);
            DataView = UnmanagedDataView.NullValue;
        }
    }
}
