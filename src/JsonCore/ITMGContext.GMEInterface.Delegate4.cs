/*
 * Converts an input of type TJson into a value of type TValue.
 */
namespace JsonCore
{
	public delegate TValue JsonImporter<TJson, TValue> (TJson input);
} // namespace JsonCore
