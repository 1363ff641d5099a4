/*
 * Per-message-type settings: a type, an enabled flag and string-keyed MessageEntry values.
 */
namespace ProtobufCopy
{
	internal struct MessageTypeOptions
	{
		private System.Type messageType;

		private bool enabled;

		/// <summary>
		/// Stays null until assigned; no dictionary is created by default.
		/// </summary>
		private System.Collections.Generic.IDictionary<string, MessageEntry> entries;

		public System.Type MessageType
		{
			get
			{
				// An unset or null type falls back to DefaultMessage, so a default struct still
				// reports a type.
				if (messageType == null)
				{
					return typeof(DefaultMessage);
				}
				return messageType;
			}
			set
			{
				messageType = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
		}

		public System.Collections.Generic.IDictionary<string, MessageEntry> Entries
		{
			get
			{
				return entries;
			}
			set
			{
				entries = value;
			}
		}
	}
}
