/*
 * Reports JSON parsing errors as an ApplicationException. The internal constructors build fixed
 * messages from a parser token or a character code, and the public ones take the caller's own
 * message.
 */
using System;
using UWA.LitJson;

namespace Obf_L
{
	public class JsonException : ApplicationException
	{
		public JsonException()
		{
		}

		internal JsonException(ParserToken token)
			: base($"Invalid token '{token}' in input string")
		{
		}

		internal JsonException(ParserToken token, Exception inner_exception)
			: base($"Invalid token '{token}' in input string", inner_exception)
		{
		}

		/// <summary>
		/// The code is cast to char for display, so 65 gives "Invalid character 'A' in input
		/// string".
		/// </summary>
		internal JsonException(int c)
			: base($"Invalid character '{(char)c}' in input string")
		{
		}

		internal JsonException(int c, Exception inner_exception)
			: base($"Invalid character '{(char)c}' in input string", inner_exception)
		{
		}

		public JsonException(string message)
			: base(message)
		{
		}

		public JsonException(string message, Exception inner_exception)
			: base(message, inner_exception)
		{
		}
	}
}
