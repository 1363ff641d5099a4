/*
 * Packs one nav grid cell into four bytes. Flags holds walkability in bit 7, grid level in bits 3
 * to 6 and corner type in bits 0 to 2, while HeightInfo holds a normal-grid flag in bit 7 and a
 * 7-bit value in bits 0 to 6. That value reads as HeightCount on normal grids and as HeightLayer
 * otherwise, and the getter that does not apply returns 0.
 */
namespace Obf_I {
    /// <summary>
    /// Sequential layout with Pack=1 keeps the struct at exactly 4 bytes, which the raw byte copies
    /// in BlockNavCommonMap.Serialize depend on.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
    public struct BlockNavGridData {
        
        public byte Flags;
        
        public byte HeightInfo;
        
        public short MeshY;
        
        
        public bool Walkable {
            get {
                return ((Flags & 128) > 0);
            }
        }
        
        public int GridLevel {
            get {
                return ((Flags & 120) >> 3);
            }
        }
        
        public int CornerType {
            get {
                return (Flags & 7);
            }
        }
        
        public bool IsNormalGrid {
            get {
                return ((HeightInfo & 128) > 0);
            }
        }
        
        public int HeightLayer {
            get {
                if (this.IsNormalGrid) {
                    return 0;
                }
                return (HeightInfo & 127);
            }
        }
        
        public int HeightCount {
            get {
                if (this.IsNormalGrid) {
                    return (HeightInfo & 127);
                }
                return 0;
            }
        }
        
        /// <summary>
        /// For example, walkable 1, gridLevel 5 and cornerType 3 give 128 + 40 + 3 = 171. A
        /// gridLevel above 15 is logged but still masked, so 17 is stored as 1. The largest
        /// possible sum, 255, still fits Convert.ToByte.
        /// </summary>
        public static byte BuildFlags(int walkable, int gridLevel, int cornerType, int reserved) {
            byte walkableBits = System.Convert.ToByte((((walkable & 1) << 7)));
            if ((gridLevel > 15)) {
                UnityEngine.Debug.LogError(string.Format("gridLevel超过限制！ gridLevel:{0}, max:{1}", gridLevel, 15));
            }
            byte gridLevelBits = System.Convert.ToByte((((gridLevel & 15) << 3)));
            byte cornerTypeBits = System.Convert.ToByte((cornerType & 7));
            return System.Convert.ToByte((walkableBits + (gridLevelBits + cornerTypeBits)));
        }
        
        public void SetCornerType(int cornerType) {
            // Clears the low three bits first, so adding the new corner type cannot carry into the
            // grid level.
            Flags = ((byte)((Flags & 248)));
            Flags = ((byte)((Flags + (cornerType & 7))));
        }
        
        public void SetWalkable(bool walkable) {
            if (walkable) {
                Flags = System.Convert.ToByte((Flags | 128));
            }
            else {
                Flags = System.Convert.ToByte((Flags & 127));
            }
        }
        
        public void SetIsNormalGrid(bool isNormalGrid) {
            if (isNormalGrid) {
                HeightInfo = System.Convert.ToByte((HeightInfo | 128));
            }
            else {
                HeightInfo = System.Convert.ToByte((HeightInfo & 127));
            }
        }
        
        /// <summary>
        /// Keeps the normal-grid bit; values above 127 are logged and leave HeightInfo unchanged.
        /// </summary>
        public void SetHeightLayer(int heightLayer) {
            if ((heightLayer > 127)) {
                UnityEngine.Debug.LogError(string.Format("heightLayer is too large! heightLayer:{0}, max is{1}", heightLayer, 127));
                return;
            }
            HeightInfo = System.Convert.ToByte((System.Convert.ToByte((HeightInfo & 128)) | System.Convert.ToByte((heightLayer & 127))));
        }
        
        /// <summary>
        /// Writes the same seven bits as SetHeightLayer; which meaning they carry depends on the
        /// normal-grid bit.
        /// </summary>
        public void SetHeightCount(int heightCount) {
            this.SetHeightLayer(heightCount);
        }
        
        public override string ToString() {
            return string.Format("Walkable:{0}, MeshY:{1}, GridLevel:{2}, CornerType:{3}, isNormalGrid:{4}, heightCount:{5}," +
                    " heightLayer:{6}", this.Walkable, MeshY, this.GridLevel, this.CornerType, this.IsNormalGrid, this.HeightCount, this.HeightLayer);
        }
    }
}
