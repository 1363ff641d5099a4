// Stand-in for the game's adapter onto the voice service's push-to-talk (NetworkLib.VoiceCallAdapter): there is no microphone or speaker.
using System;
using System.Collections.Generic;
using System.IO;

namespace NetworkLib
{
    // A recording is accepted and, once stopped, is a blank file at its path; playing accepts the
    // file. Each ends with its callback on the next per-frame update (Obf_ZyC), code 0 and the path.
    public class VoiceCallAdapter
    {
        public enum ReturnCode { }

        public event Action<int, string> RecordFinished;
        public event Action<int, string> PlayFinished;

        string m_recordPath;
        readonly Queue<(bool record, int code, string path)> m_finished = new Queue<(bool, int, string)>();

        // Start recording into path: 0 when accepted.
        public int Obf_TYC(string path)
        {
            m_recordPath = path;
            return 0;
        }

        // Stop recording and keep the file: 0 when a recording was running, 1 when none was.
        public int Obf_uYC()
        {
            if (m_recordPath == null)
                return 1;
            File.WriteAllBytes(m_recordPath, Array.Empty<byte>());
            m_finished.Enqueue((true, 0, m_recordPath));
            m_recordPath = null;
            return 0;
        }

        // Cancel recording: nothing is kept and nothing is reported.
        public void Obf_UYC() => m_recordPath = null;

        // Play a recorded file.
        public void Obf_zYC(string path) => m_finished.Enqueue((false, 0, path));

        // Stop playing.
        public void Obf_ZYC() { }

        // Size of a recorded file in bytes (0 when there is none).
        public int Obf_azC(string path) => File.Exists(path) ? (int)new FileInfo(path).Length : 0;

        // Length of a recorded file in milliseconds: a blank recording has none.
        public int Obf_AzC(string path) => 0;

        // Per-frame update: reports what finished since the last one.
        public void Obf_ZyC()
        {
            while (m_finished.Count > 0)
            {
                var (record, code, path) = m_finished.Dequeue();
                (record ? RecordFinished : PlayFinished)?.Invoke(code, path);
            }
        }
    }
}
