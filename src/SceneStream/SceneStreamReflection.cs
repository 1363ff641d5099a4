/*
 * Builds the protobuf file descriptor for the MapElement and MapInfo messages once, when the type
 * is initialized, and exposes it for Google.Protobuf reflection. The static constructor decodes
 * the embedded serialized descriptor and links each message to its generated CLR type, parser and
 * property names.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace SceneStream {
  /// <summary>Holder for reflection information of the scene stream messages</summary>
  public static class SceneStreamReflection {
    #region Descriptor
    /// <summary>File descriptor of the scene stream messages</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor, so Descriptor is set before any caller can read it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static SceneStreamReflection() {
      // The string pieces are joined and then Base64-decoded into the serialized descriptor bytes;
      // changing any piece corrupts the descriptor.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRNR19TY2VuZVN0cmVhbS5wcm90bxIFcm9tc2ci+gEKCk1hcEVsZW1lbnQS",
            "GQoRbV9rV29ybGRNYXRyaXg0WDQYASADKAISFAoMbV9rTWVzaFBhdGhzGAIg",
            "AygJEhgKEG1fa01hdGVyaWFsUGF0aHMYAyADKAkSHQoVbV9MaWdodG1hcFNj",
            "YWxlT2Zmc2V0GAQgAygCEiUKHW1fUmVhbHRpbWVMaWdodG1hcFNjYWxlT2Zm",
            "c2V0GAUgAygCEhgKEG1faWxpZ2h0bWFwSW5kZXgYBiADKAUSIAoYbV9pcmVh",
            "bHRpbWVMaWdodG1hcEluZGV4GAcgAygFEg0KBW1fa0lEGAggAygFEhAKCG1f",
            "a1JhbmdlGAkgAygCIpABCgdNYXBJbmZvEhAKCG1fZldpZHRoGAEgASgCEhEK",
            "CW1fZkhlaWd0aBgCIAEoAhIVCg1tX2lTcGxpdENvdW50GAMgASgFEg4KBm1f",
            "aUNvbBgEIAEoBRIOCgZtX2lSb3cYBSABKAUSKQoObV9rTWFwRWxlbWVudHMY",
            "BiADKAsyES5yb21zZy5NYXBFbGVtZW50Qg5IA1oHLi9yb21zZ4ABAGIGcHJv",
            "dG8z"));
      // The empty array passes no dependency descriptors. Each property-name array must list that
      // message's fields in declaration order, and the trailing nulls declare no oneofs, enums,
      // extensions or nested types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::SceneStream.MapElement), global::SceneStream.MapElement.Parser, new[]{ "MKWorldMatrix4X4", "MKMeshPaths", "MKMaterialPaths", "MLightmapScaleOffset", "MRealtimeLightmapScaleOffset", "MIlightmapIndex", "MIrealtimeLightmapIndex", "MKID", "MKRange" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::SceneStream.MapInfo), global::SceneStream.MapInfo.Parser, new[]{ "MFWidth", "MFHeigth", "MISplitCount", "MICol", "MIRow", "MKMapElements" }, null, null, null, null)
          }));
    }
    #endregion
  }
}
