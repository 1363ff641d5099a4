namespace JsonCore
{
	/// <summary>
	/// Writes obj, of type T, to the writer.
	/// </summary>
	public delegate void JsonExporter<T> (T obj, Obf_Ue writer);
} // namespace JsonCore
