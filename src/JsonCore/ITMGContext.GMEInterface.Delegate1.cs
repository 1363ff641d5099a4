namespace JsonCore
{
	/// <summary>
	/// Returns a new IJsonValue instance.
	/// </summary>
	public delegate IJsonValue JsonValueFactory();
} // namespace JsonCore
