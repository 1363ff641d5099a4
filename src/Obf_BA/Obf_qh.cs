using pbr = global::Google.Protobuf.Reflection;
using Type = global::Google.Protobuf.Reflection.FieldDescriptorProto.Types.Type;

namespace Obf_BA {
  /// <summary>
  /// Holder of the file descriptor of the Obf_BA messages. The schema is not in the code, so the
  /// descriptor is put together from the message classes: the Obf_ names run in declaration order
  /// from Obf_Qh at 0 (Obf_xh is 13, Obf_FH 30), field names are those the classes name, or their
  /// property names where none is given. The 34 positions the classes index are kept; a message of
  /// the file that no class declares stands as an empty message with no CLR type.
  /// </summary>
  public static class Obf_qh {
    private static pbr::FileDescriptor descriptor;

    public static pbr::FileDescriptor Obf_a { get { return descriptor; } }

    static Obf_qh() {
      var file = new pbr::FileDescriptorProto { Name = "Obf_BA.proto", Package = "Obf_BA", Syntax = "proto3" };
      var types = new pbr::GeneratedClrTypeInfo[34];
      for (int i = 0; i < types.Length; i++) {
        file.MessageType.Add(new pbr::DescriptorProto { Name = "Message" + i });
      }
      Add(file, types, 0, typeof(Obf_Qh), Obf_Qh.Obf_a);
      Add(file, types, 1, typeof(Obf_rh), Obf_rh.Obf_a);
      Add(file, types, 13, typeof(Obf_xh), Obf_xh.Obf_a, ("Obf_B", Type.Bool, false, null), ("Obf_c", Type.Message, false, "Obf_Qh"));
      Add(file, types, 14, typeof(Obf_Xh), Obf_Xh.Obf_a, ("Obf_B", Type.String, false, null), ("Obf_c", Type.Uint32, false, null), ("Obf_C", Type.Uint32, false, null));
      Add(file, types, 15, typeof(Obf_yh), Obf_yh.Obf_a, ("Obf_B", Type.Bool, false, null), ("Obf_c", Type.Message, true, "Obf_Qh"), ("Obf_C", Type.Message, true, "Obf_rh"));
      Add(file, types, 30, typeof(Obf_FH), Obf_FH.Obf_a, ("roomId", Type.String, false, null), ("userId", Type.Uint32, false, null),
          ("destRoomSeatId", Type.Uint32, false, null), ("changeType", Type.Uint32, false, null), ("roomState", Type.Uint32, false, null));
      Add(file, types, 31, typeof(Obf_gH), Obf_gH.Obf_a, ("forceDismiss", Type.Bool, false, null), ("roomId", Type.String, false, null),
          ("userId", Type.Uint32, false, null), ("roomUsers", Type.Message, true, "Obf_Qh"), ("roomIdAll", Type.Message, true, "Obf_rh"),
          ("common", Type.Uint32, false, null));
      Add(file, types, 32, typeof(SnowballWinInfoResp), SnowballWinInfoResp.Parser, ("leftTime", Type.String, false, null),
          ("stage", Type.Uint32, false, null), ("nextPeriodTime", Type.Uint32, false, null), ("nextPeriodStage", Type.Uint32, false, null));
      Add(file, types, 33, typeof(SnowballWinInfoReq), SnowballWinInfoReq.Parser, ("ifConnectedspend", Type.Bool, false, null), ("stage", Type.Uint32, false, null));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(global::Google.Protobuf.MessageExtensions.ToByteArray(file),
          new pbr::FileDescriptor[] { }, new pbr::GeneratedClrTypeInfo(null, null, types));
    }

    private static readonly string[] ObfNames = { "Obf_B", "Obf_c", "Obf_C", "Obf_d", "Obf_D", "Obf_e" };

    /// <summary>
    /// Describes message <paramref name="index"/> by its class: fields numbered from 1 in order,
    /// bound to the class's properties (Obf_B, Obf_c, ... in declaration order, or the field name in
    /// PascalCase for the readable classes).
    /// </summary>
    private static void Add(pbr::FileDescriptorProto file, pbr::GeneratedClrTypeInfo[] types, int index, System.Type clrType,
        global::Google.Protobuf.MessageParser parser, params (string name, Type type, bool repeated, string message)[] fields) {
      var message = file.MessageType[index];
      message.Name = clrType.Name;
      var properties = new string[fields.Length];
      for (int i = 0; i < fields.Length; i++) {
        var (name, type, repeated, target) = fields[i];
        var field = new pbr::FieldDescriptorProto { Name = name, Number = i + 1, Type = type,
            Label = repeated ? pbr::FieldDescriptorProto.Types.Label.Repeated : pbr::FieldDescriptorProto.Types.Label.Optional };
        if (name.StartsWith("Obf_")) {
          field.JsonName = name;
        }
        if (target != null) {
          field.TypeName = ".Obf_BA." + target;
        }
        message.Field.Add(field);
        properties[i] = clrType.Name.StartsWith("Obf_") ? ObfNames[i] : char.ToUpperInvariant(name[0]) + name.Substring(1);
      }
      types[index] = new pbr::GeneratedClrTypeInfo(clrType, parser, fields.Length == 0 ? null : properties, null, null, null);
    }
  }
}
