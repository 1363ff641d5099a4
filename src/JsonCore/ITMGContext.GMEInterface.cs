/*
 * A JSON value that is at once a list, a dictionary and an ordered dictionary. It offers an Is
 * check, a getter and a setter for each scalar kind, reports and sets its LitJson type, and
 * outputs JSON text.
 */
using System.Collections;
using System.Collections.Generic;

namespace JsonCore
{
	public interface IJsonValue : IList, IDictionary, ICollection, IEnumerable, System.Collections.Specialized.IOrderedDictionary {
		bool IsArray { get; }

		bool IsBoolean { get; }

		bool IsDouble { get; }

		bool IsInt { get; }

		bool IsLong { get; }

		bool IsObject { get; }

		bool IsString { get; }
		bool GetBoolean ();
		double GetDouble ();
		int GetInt ();
		LitJson.JsonType GetJsonType ();
		long GetLong ();
		string GetString ();
		void SetBoolean (bool x);
		void SetDouble (double x);
		void SetInt (int x);
		void SetJsonType (LitJson.JsonType x);
		void SetLong (long x);
		void SetString (string x);
		/// <summary>
		/// There are two output forms: this one returns the text, and the overload writes into a
		/// writer the caller supplies.
		/// </summary>
		string ToJson();
		void ToJson (LitJson.JsonWriter writer);
	}
} // namespace JsonCore
