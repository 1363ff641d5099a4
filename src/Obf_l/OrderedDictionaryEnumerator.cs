/*
 * Adapts a generic enumerator of string-keyed JsonData pairs to the non-generic
 * IDictionaryEnumerator, so ordered pairs can be walked through the older collections interfaces.
 * Every member forwards to the wrapped enumerator.
 */
namespace Obf_L
{
	internal class OrderedDictionaryEnumerator : System.Collections.IDictionaryEnumerator, System.Collections.IEnumerator
	{
		private System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, LitJson.JsonData>> listEnumerator;

		/// <summary>
		/// Current, Entry, Key and Value all read the wrapped enumerator's Current, so they hold a
		/// value only after MoveNext has returned true.
		/// </summary>
		public object Current => Entry;

		public System.Collections.DictionaryEntry Entry
		{
			get
			{
				System.Collections.Generic.KeyValuePair<string, LitJson.JsonData> a = listEnumerator.Current;
				return new System.Collections.DictionaryEntry(a.Key, a.Value);
			}
		}

		public object Key => listEnumerator.Current.Key;

		public object Value => listEnumerator.Current.Value;

		public OrderedDictionaryEnumerator(System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, LitJson.JsonData>> enumerator)
		{
			listEnumerator = enumerator;
		}

		public bool MoveNext()
		{
			return listEnumerator.MoveNext();
		}

		public void Reset()
		{
			// Whether Reset works depends on the wrapped enumerator.
			listEnumerator.Reset();
		}
	}
}
