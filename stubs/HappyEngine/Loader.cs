// Stand-in for the in-house asset layer's load recorder (HappyEngine.HLAsset.Loader): the loads asked of the resource manager
// between BeginRecord and EndRecord are noted by handle id; once recording has ended and all of them have completed, Update calls
// the OnFinish callbacks once with the ids.
using System;
using System.Collections.Generic;
using HappyEngine.Runtime.NewRuntimeSystem;

namespace HappyEngine.HLAsset
{
    public class Loader : IDisposable
    {
        internal static Loader s_Recording;

        readonly List<long> m_Ids = new List<long>();
        readonly List<Action<List<long>>> m_OnFinish = new List<Action<List<long>>>();
        bool m_Ended;

        // The name labels the record in the engine's load analyser; nothing reads it here.
        public Loader(string name) { }

        // Starts noting loads; clearRecorded drops the ids of earlier blocks, otherwise they are kept and one finish covers all.
        public void BeginRecord(bool clearRecorded)
        {
            if (clearRecorded)
                m_Ids.Clear();
            m_Ended = false;
            s_Recording = this;
        }

        public void EndRecord()
        {
            m_Ended = true;
            if (s_Recording == this)
                s_Recording = null;
        }

        internal void Record(long handleId) => m_Ids.Add(handleId);

        public void OnFinish(Action<List<long>> callback) => m_OnFinish.Add(callback);

        public void Update()
        {
            if (!m_Ended || m_OnFinish.Count == 0)
                return;
            foreach (long id in m_Ids)
                if (NewResourceManager.Instance.GetHandle(id) is ResHandle handle && !handle.IsDone)
                    return;
            var callbacks = m_OnFinish.ToArray();
            m_OnFinish.Clear();
            foreach (var callback in callbacks)
                callback(new List<long>(m_Ids));
        }

        public void Dispose()
        {
            if (s_Recording == this)
                s_Recording = null;
            m_OnFinish.Clear();
            m_Ids.Clear();
        }
    }
}
