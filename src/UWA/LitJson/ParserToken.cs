namespace UWA.LitJson
{
	/// <summary>
	/// The kind of token the JSON parser met; JsonException names it in its message. The parser
	/// itself is the LitJson package's, so no kind is listed here.
	/// </summary>
	internal enum ParserToken
	{
	}
}
