/*
 * The typed form of the exporter: writes a T to a LitJson writer.
 */
namespace JsonCore
{
	public delegate void JsonExporter<T> (T obj, LitJson.JsonWriter writer);
} // namespace JsonCore
