using Google.Protobuf;

namespace Obf_CA {
    /// <summary>
    /// Protobuf bytes for the chat adapter: a reply is serialized to hand to the script, and a
    /// request from the script is parsed into its message type.
    /// </summary>
    public static class Obf_Di
    {
        public static byte[] Obf_sXC(IMessage message)
        {
            return message.ToByteArray();
        }

        /// <summary>
        /// Null or empty bytes give a message with every field at its default.
        /// </summary>
        public static T Obf_SXC<T>(byte[] data) where T : IMessage<T>, new()
        {
            T message = new T();
            if (data != null)
            {
                message.MergeFrom(data);
            }
            return message;
        }
    }
}
