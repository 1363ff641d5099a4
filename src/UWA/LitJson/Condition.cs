namespace UWA.LitJson
{
	// Used internally by JsonWriter
	internal enum Condition
	{
		/// <summary>
		/// InArray and InObject describe the container being written.
		/// </summary>
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
