/*
 * Writes an object of any type to a LitJson writer.
 */
namespace JsonCore
{
	internal delegate void JsonObjectExporter (object obj, LitJson.JsonWriter writer);
} // namespace JsonCore
