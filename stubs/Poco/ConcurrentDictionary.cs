// Stand-in for the Poco SDK's own ConcurrentDictionary (Poco.TcpServer), with its renamed AddOrUpdate (Obf_IKA) and TryRemove (Obf_dKA), over the .NET one.
using System;
using System.Collections.Generic;

namespace Poco.TcpServer
{
    public class ConcurrentDictionary<TKey, TValue>
    {
        readonly System.Collections.Concurrent.ConcurrentDictionary<TKey, TValue> m_Items = new System.Collections.Concurrent.ConcurrentDictionary<TKey, TValue>();

        public ICollection<TValue> Values => m_Items.Values;

        public TValue Obf_IKA(TKey key, TValue addValue, Func<TKey, TValue, TValue> updateValueFactory) => m_Items.AddOrUpdate(key, addValue, updateValueFactory);

        public bool Obf_dKA(TKey key, out TValue value) => m_Items.TryRemove(key, out value);

        public void Clear() => m_Items.Clear();
    }
}
