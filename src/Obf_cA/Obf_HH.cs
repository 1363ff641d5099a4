/*
 * Builds the file descriptor once, in the static constructor, on first access to Obf_a or
 * Descriptor. The message classes here then look up their own descriptors in it by position. The
 * constructor fills a 40-slot array of type infos, pairing each declared class with its parser and
 * property names. It hands that array, together with the schema bytes, to FromGeneratedCode.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Obf_cA {
  /// <summary>
  /// Holder of the file descriptor of the Obf_cA messages. Their schema is client_proto/TencentIM.proto
  /// (TencentIMReflection): the 40 messages match by position, field count and field types, and
  /// the Obf_ names run in declaration order from Obf_iH at 0. The descriptor is built from the
  /// same serialized schema, bound to the classes declared here; messages with no class here have
  /// no CLR type.
  /// </summary>
  public static class Obf_HH {
    /// <summary>
    /// Only the static constructor sets this field. Obf_a and Descriptor return the same instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    public static pbr::FileDescriptor Obf_a { get { return descriptor; } }
    public static pbr::FileDescriptor Descriptor { get { return descriptor; } }

    static Obf_HH() {
      // Shared property-name lists for the messages whose properties are just Obf_B, or Obf_B and
      // Obf_c.
      string[] b = { "Obf_B" }, bc = { "Obf_B", "Obf_c" };
      // Each index must equal the message's position in the schema, because the classes look
      // themselves up by that number; for example, Obf_Ai reads MessageTypes[37] and sits in slot
      // 37.
      var types = new pbr::GeneratedClrTypeInfo[40];
      // Each list names the class's properties, which are matched to the message's fields by
      // position. The order must therefore follow the schema's field order.
      types[0] = new pbr::GeneratedClrTypeInfo(typeof(Obf_iH), Obf_iH.Obf_a, new[] { "Obf_B", "Obf_c", "Obf_C", "Obf_d", "Obf_D", "Obf_e" }, null, null, null);
      types[1] = new pbr::GeneratedClrTypeInfo(typeof(Obf_IH), Obf_IH.Obf_a, new[] { "Obf_B", "Obf_c", "Obf_C", "Obf_d", "Obf_D", "Obf_e", "Obf_E", "Obf_f", "Obf_F" }, null, null, null);
      types[4] = new pbr::GeneratedClrTypeInfo(typeof(Obf_kH), Obf_kH.Obf_a, b, null, null, null);
      types[5] = new pbr::GeneratedClrTypeInfo(typeof(Obf_KH), Obf_KH.Obf_a, b, null, null, null);
      types[10] = new pbr::GeneratedClrTypeInfo(typeof(Obf_nH), Obf_nH.Obf_a, b, null, null, null);
      types[11] = new pbr::GeneratedClrTypeInfo(typeof(Obf_NH), Obf_NH.Obf_a, bc, null, null, null);
      types[12] = new pbr::GeneratedClrTypeInfo(typeof(Obf_oH), Obf_oH.Obf_a, b, null, null, null);
      types[13] = new pbr::GeneratedClrTypeInfo(typeof(Obf_OH), Obf_OH.Obf_a, bc, null, null, null);
      // A null list stands for a message with no fields.
      types[14] = new pbr::GeneratedClrTypeInfo(typeof(Obf_pH), Obf_pH.Obf_a, null, null, null, null);
      types[15] = new pbr::GeneratedClrTypeInfo(typeof(Obf_PH), Obf_PH.Obf_a, bc, null, null, null);
      types[16] = new pbr::GeneratedClrTypeInfo(typeof(Obf_qH), Obf_qH.Obf_a, new[] { "Obf_B", "Obf_c", "Obf_C", "Obf_d" }, null, null, null);
      types[17] = new pbr::GeneratedClrTypeInfo(typeof(Obf_QH), Obf_QH.Obf_a, bc, null, null, null);
      types[20] = new pbr::GeneratedClrTypeInfo(typeof(Obf_sH), Obf_sH.Obf_a, new[] { "Obf_B", "Obf_c", "Obf_C", "Obf_d" }, null, null, null);
      types[26] = new pbr::GeneratedClrTypeInfo(typeof(Obf_vH), Obf_vH.Obf_a, b, null, null, null);
      // These entries pass the class's Parser property instead of Obf_a and list the property
      // names those classes declare.
      types[27] = new pbr::GeneratedClrTypeInfo(typeof(Obf_VH), Obf_VH.Parser, new[] { "IsSync" }, null, null, null);
      types[28] = new pbr::GeneratedClrTypeInfo(typeof(Obf_wH), Obf_wH.Parser, null, null, null, null);
      types[29] = new pbr::GeneratedClrTypeInfo(typeof(Obf_WH), Obf_WH.Parser, new[] { "IsSync" }, null, null, null);
      types[30] = new pbr::GeneratedClrTypeInfo(typeof(Obf_xH), Obf_xH.Parser, new[] { "Name", "PackId", "ModelId" }, null, null, null);
      types[34] = new pbr::GeneratedClrTypeInfo(typeof(Obf_zH), Obf_zH.Obf_a, new[] { "Obf_B", "Obf_c", "Obf_C", "Obf_d", "Obf_D" }, null, null, null);
      types[35] = new pbr::GeneratedClrTypeInfo(typeof(Obf_ZH), Obf_ZH.Obf_a, new[] { "Obf_B", "Obf_c", "Obf_C", "Obf_d", "Obf_D", "Obf_e" }, null, null, null);
      types[36] = new pbr::GeneratedClrTypeInfo(typeof(Obf_ai), Obf_ai.Obf_a, new[] { "Obf_B", "Obf_c", "Obf_C", "Obf_d" }, null, null, null);
      types[37] = new pbr::GeneratedClrTypeInfo(typeof(Obf_Ai), Obf_Ai.Obf_a, bc, null, null, null);
      types[38] = new pbr::GeneratedClrTypeInfo(typeof(Obf_bi), Obf_bi.Obf_a, new[] { "Obf_B", "Obf_c", "Obf_C", "Obf_d" }, null, null, null);
      // The schema bytes are re-serialized from the TencentIMReflection descriptor and parsed
      // again. This builds a separate FileDescriptor whose messages map to the classes here; no
      // dependency files are passed.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(global::Tencent.IM.TencentIMReflection.Descriptor.SerializedData.ToByteArray(),
          new pbr::FileDescriptor[] { }, new pbr::GeneratedClrTypeInfo(null, null, types));
    }
  }
}
