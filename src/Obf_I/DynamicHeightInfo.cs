/*
 * Packed record that pairs a BlockNavGridData with X and Z cell coordinates and orders records by
 * X, then Z, then the grid data's HeightLayer.
 */
using System;
using System.Runtime.InteropServices;

namespace Obf_I
{
    /// <summary>
    /// Pack = 1 leaves no padding between fields, so sizeof(DynamicHeightInfo) counts only the
    /// fields; the map size and read-size calculations multiply by that value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DynamicHeightInfo : IComparable<DynamicHeightInfo>
    {
        public BlockNavGridData GridData;
        public ushort X;
        public ushort Z;
        /// <summary>
        /// Example: (X 3, Z 5, layer 2) sorts before (3, 5, 4) and after (3, 4, 9), because Z
        /// decides before the layer is compared.
        /// </summary>
        public int CompareTo(DynamicHeightInfo other)
        {
            var compareX = X.CompareTo(other.X);
            var compareZ = Z.CompareTo(other.Z);
            var height = GridData.HeightLayer;
            var result = height.CompareTo(other.GridData.HeightLayer);
            if (compareX == 0 && compareZ == 0 && result == 0) return 0;
            if (compareX != 0) return compareX;
            if (compareZ != 0) return compareZ;
            return result;
        }

        public override string ToString()
        {
            return string.Format("x:{0}, z:{1}, height:{2}, normalData:{3}", X, Z, GridData.HeightLayer, GridData);
        }
    }
}
