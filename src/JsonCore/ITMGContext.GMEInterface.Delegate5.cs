namespace JsonCore
{
	/// <summary>
	/// Untyped importer that both takes and returns object.
	/// </summary>
	internal delegate object JsonObjectImporter (object input);
} // namespace JsonCore
