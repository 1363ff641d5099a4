/*
 * Routes an AVPro MediaPlayer's audio through Wwise. StartBridge mutes the player and posts a
 * Wwise audio-input event whose callbacks pull samples from it. OnAudioFormat sizes the buffers
 * from the player's channel count and a sample rate read from the file's mp4a box, or 48000 if
 * none is found. OnAudioSamples runs once per output channel. On channel 0 it tops up an
 * interleaved ring buffer from GrabAudio, all channels then read the same frame window, and only
 * the last channel advances the read position.
 */
using System;
using System.IO;
using System.Text;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
namespace HappyEngine.Base
{
    public class AVProWwiseBridge : MonoBehaviour
    {
        /// <summary>
        /// Guards the ring-buffer indices, count and priming flag, which the sample callback and
        /// ResetBuffer both change.
        /// </summary>
        private readonly object bufferLock = new object();

        private MediaPlayer mediaPlayer;

        private uint playingId = 0;

        private const uint InvalidPlayingId = 0;
        private const uint SpeakerSetupMono = 4;
        private const uint SpeakerSetupStereo = 3;

        private const string AudioInputEventName = "VideoInput";
        private const int DefaultSampleRate = 48000;
        private const int PrebufferMs = 30;
        private const int MaxBufferedMs = 100;

        private float[] grabBuffer;

        private float[] ringBuffer;
        private int ringBufferSize;
        private int writeIndex;
        private int readIndex;
        private int bufferedCount;

        /// <summary>
        /// Both thresholds count floats, not frames. At 48000 Hz stereo the prebuffer is
        /// 48000*30/1000*2 = 2880 and the grab threshold is 48000*100/1000*2 = 9600.
        /// </summary>
        private int prebufferThreshold;
        private int grabThreshold;
        private bool isPrimed = false;

        private volatile bool isRunning;

        private volatile bool isQuitting;

        private int sourceChannels = 2;

        private int outputChannels = 1;

        private int sampleRate = 48000;

        private GameObject eventTarget;
        public void StartBridge(MediaPlayer player)
        {
            if (player == null)
            {
                Debug.LogErrorFormat("[AVProWwiseBridge] StartBridge 失败: MediaPlayer 参数为 null");
                return;
            }

            mediaPlayer = player;
            isRunning = true;
            // Muting stops the player's own audio output, so the sound is heard only through the
            // Wwise event.
            mediaPlayer.AudioMuted = true;

            // Detection runs only for a local file path. A result of zero (for a URL, a missing
            // file or no mp4a box) falls back to DefaultSampleRate.
            string resolvedPath = player.MediaPath != null ? player.MediaPath.GetResolvedFullPath() : null;
            int detectedRate = DetectAudioSampleRate(resolvedPath);
            sampleRate = detectedRate > 0 ? detectedRate : DefaultSampleRate;
            Debug.LogFormat("[AVProWwiseBridge] 视频音频采样率: {0}Hz (解析={1}, 路径={2})", sampleRate, detectedRate, resolvedPath);

            if (eventTarget == null)
            {
                eventTarget = new GameObject("AVProWwiseBridge_EventTarget");
                eventTarget.transform.SetParent(transform);
                eventTarget.transform.localPosition = Vector3.zero;
            }
            
            playingId = AD_WwiseManager.Instance.PostAudioInputEvent(
                AudioInputEventName,
                eventTarget,
                OnAudioSamples,
                OnAudioFormat
            );

            // A failed post restores the player's audio and drops the reference, which leaves the
            // bridge stopped.
            if (playingId == InvalidPlayingId)
            {
                isRunning = false;
                mediaPlayer.AudioMuted = false;
                mediaPlayer = null;
            }
        }
        public void StopBridge()
        {
            if (!isRunning)
            {
                return;
            }

            isRunning = false;

            if (mediaPlayer != null)
            {
                mediaPlayer.AudioMuted = false;
            }
            mediaPlayer = null;

            if (playingId != InvalidPlayingId)
            {
                AD_WwiseManager.Instance.StopAudioInputEvent(playingId);
                playingId = InvalidPlayingId;
            }

            grabBuffer = null;
            ringBuffer = null;
            writeIndex = 0;
            readIndex = 0;
            bufferedCount = 0;
            
            if (eventTarget != null)
            {
                Destroy(eventTarget);
                eventTarget = null;
            }
        }

        /// <summary>
        /// Empties the ring and clears isPrimed under the lock but keeps the arrays. Output then
        /// stays silent until a fresh prebuffer of PrebufferMs has filled.
        /// </summary>
        public void ResetBuffer()
        {
            if (!isRunning)
            {
                return;
            }

            lock (bufferLock)
            {
                writeIndex = 0;
                readIndex = 0;
                bufferedCount = 0;
                isPrimed = false;
            }
        }

        private void OnDisable()
        {
            if (!isQuitting)
            {
                StopBridge();
            }
        }

        /// <summary>
        /// Stops the Wwise event and destroys the event target immediately. It also sets
        /// isQuitting, so the OnDisable and OnDestroy calls that follow skip StopBridge and leave
        /// the player muted.
        /// </summary>
        private void OnApplicationQuit()
        {
            isQuitting = true;

            if (playingId != InvalidPlayingId)
            {
                isRunning = false;
                AD_WwiseManager.Instance.StopAudioInputEvent(playingId);
                playingId = InvalidPlayingId;
            }

            if (eventTarget != null)
            {
                DestroyImmediate(eventTarget);
                eventTarget = null;
            }
        }

        private void OnDestroy()
        {
            if (!isQuitting && isRunning)
            {
                StopBridge();
            }
        }
        /// <summary>
        /// Overrides the rate of the format Wwise passes in with sampleRate, and its channel layout
        /// with the player's channel count. It then sizes every buffer from those values and resets
        /// the ring and priming state.
        /// </summary>
        private void OnAudioFormat(uint id, AkAudioFormat format)
        {
            if (isQuitting || !isRunning)
            {
                return;
            }
            MediaPlayer player = mediaPlayer;
            if (player?.Control == null)
            {
                return;
            }
            sourceChannels = player.Control.GetAudioChannelCount();
            if (sourceChannels <= 0) sourceChannels = 2;

            int actualRate = sampleRate > 0 ? sampleRate : (int)format.uSampleRate;
            format.uSampleRate = (uint)actualRate;

            if (sourceChannels == 1)
            {
                format.channelConfig.SetStandard(SpeakerSetupMono);
            }
            else if (sourceChannels == 2)
            {
                format.channelConfig.SetStandard(SpeakerSetupStereo);
            }
            else
            {
                format.channelConfig.SetAnonymous((uint)sourceChannels);
            }

            outputChannels = (int)format.GetNumChannels();
            // One fifth of the rate in frames is 200 ms per grab. At 48000 Hz stereo the grab
            // buffer holds 9600*2 = 19200 floats.
            int grabBufferSize = actualRate / 5;
            grabBuffer = new float[grabBufferSize * sourceChannels];

            // The ring holds one second of interleaved audio, which is 96000 floats at 48000 Hz
            // stereo.
            ringBufferSize = actualRate * sourceChannels;
            ringBuffer = new float[ringBufferSize];

            writeIndex = 0;
            readIndex = 0;
            bufferedCount = 0;

            prebufferThreshold = actualRate * PrebufferMs / 1000 * sourceChannels;
            grabThreshold = actualRate * MaxBufferedMs / 1000 * sourceChannels;
            isPrimed = false;
        }
        /// <summary>
        /// Fills sampleBuffer with one output channel's samples and zeroes it on every early exit.
        /// It returns false when stopped or quitting, when the player has no Control, when
        /// channelIndex is past outputChannels, when the ring runs dry while the player is not
        /// playing, or when an exception is caught. Every other case returns true, including the
        /// silence written while priming.
        /// </summary>
        private bool OnAudioSamples(uint playingID, uint channelIndex, float[] sampleBuffer)
        {
            try
            {
                if (isQuitting || !isRunning)
                {
                    for (int i = 0; i < sampleBuffer.Length; i++)
                    {
                        sampleBuffer[i] = 0f;
                    }

                    return false;
                }

                MediaPlayer player = mediaPlayer;
                if (player?.Control == null)
                {
                    for (int j = 0; j < sampleBuffer.Length; j++)
                    {
                        sampleBuffer[j] = 0f;
                    }

                    return false;
                }

                if (outputChannels <= 0 || sourceChannels <= 0)
                {
                    for (int k = 0; k < sampleBuffer.Length; k++)
                    {
                        sampleBuffer[k] = 0f;
                    }
                    return true;
                }
                if (channelIndex >= outputChannels)
                {
                    for (int l = 0; l < sampleBuffer.Length; l++)
                    {
                        sampleBuffer[l] = 0f;
                    }

                    return false;
                }

                int grabbed = 0;
                // Only channel 0 refills, and only while fewer than grabThreshold floats (100 ms)
                // are buffered. The later channels of the same round therefore see exactly the
                // data channel 0 saw.
                if (channelIndex == 0 && bufferedCount < grabThreshold)
                {
                    int available = player.Control.GetAudioBufferedSampleCount();
                    if (available > 0)
                    {
                        int toGrab = ((available < grabBuffer.Length) ? available : grabBuffer.Length);
                        // Rounded down to whole frames: with 7 stereo floats available, toGrab
                        // becomes 6, so no frame is split.
                        toGrab -= toGrab % sourceChannels;
                        if (toGrab > 0)
                        {
                            grabbed = player.Control.GrabAudio(grabBuffer, toGrab, sourceChannels);
                        }
                    }
                }

                if (grabbed > 0)
                {

                    lock (bufferLock)
                    {
                        for (int i = 0; i < grabbed; ++i)
                        {
                            ringBuffer[writeIndex] = grabBuffer[i];
                            writeIndex = (writeIndex + 1) % ringBufferSize;
                            bufferedCount++;
                        }

                        // If writing overran the ring, whole frames are dropped from the oldest
                        // end until the count fits, which keeps readIndex on a frame boundary.
                        while (bufferedCount > ringBufferSize)
                        {
                            readIndex = (readIndex + sourceChannels) % ringBufferSize;
                            bufferedCount -= sourceChannels;
                        }
                    }
                }

                lock (bufferLock)
                {
                    if (!isPrimed)
                    {
                        // Outputs silence until the prebuffer fills. Once primed, it does not
                        // prime again until an underrun or ResetBuffer clears isPrimed.
                        if (bufferedCount < prebufferThreshold)
                        {
                            for (int n = 0; n < sampleBuffer.Length; n++)
                            {
                                sampleBuffer[n] = 0f;
                            }

                            return true;
                        }

                        isPrimed = true;
                    }


                    // Compares frames, not floats, with the requested sample count. For example,
                    // 2880 buffered stereo floats is 1440 frames, which is enough for a
                    // 1024-sample block.
                    if (bufferedCount / sourceChannels >= sampleBuffer.Length)
                    {
                        if (sourceChannels == outputChannels)
                        {
                            for (int n = 0; n < sampleBuffer.Length; n++)
                            {
                                // Deinterleaves: frame n of channel c sits at readIndex +
                                // n*channels + c, wrapped into the ring.
                                int index = readIndex + n * sourceChannels + (int)channelIndex;
                                sampleBuffer[n] = ringBuffer[index % ringBufferSize];
                            }
                        }
                        else if (sourceChannels == 2 && outputChannels == 1)
                        {
                            for (int n = 0; n < sampleBuffer.Length; n++)
                            {
                                int left = (readIndex + n * 2) % ringBufferSize;
                                int right = (readIndex + n * 2 + 1) % ringBufferSize;
                                sampleBuffer[n] = (ringBuffer[left] + ringBuffer[right]) * 0.5f;
                            }
                        }
                        else if (sourceChannels == 1 && outputChannels == 2)
                        {
                            for (int n = 0; n < sampleBuffer.Length; n++)
                            {
                                // Mono source to stereo output: both channel calls read the same
                                // samples, because readIndex does not move between them.
                                int index = (readIndex + n) % ringBufferSize;
                                sampleBuffer[n] = ringBuffer[index];
                            }
                        }

                        // Only the last output channel consumes the block, so every channel in one
                        // round reads the same frames. For example, 1024 samples of a stereo
                        // source consume 2048 floats.
                        if ((long)channelIndex == outputChannels - 1)
                        {
                            int consumed = sampleBuffer.Length * sourceChannels;
                            readIndex = (readIndex + consumed) % ringBufferSize;
                            bufferedCount -= consumed;
                        }

                        return true;
                    }


                    // On an underrun, priming restarts, so output waits for a fresh prebuffer
                    // instead of playing partial blocks.
                    isPrimed = false;
                    for (int n = 0; n < sampleBuffer.Length; n++)
                    {
                        sampleBuffer[n] = 0f;
                    }

                    if (player.Control != null && player.Control.IsPlaying())
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception)
            {
                for (int n = 0; n < sampleBuffer.Length; n++)
                {
                    sampleBuffer[n] = 0f;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns 0 for a URL, a missing file or any read error. Otherwise it scans the MP4 box
        /// tree from the start of the file.
        /// </summary>
        private static int DetectAudioSampleRate(string path)
        {
            if (string.IsNullOrEmpty(path) || path.Contains("://")) return 0;
            try
            {
                if (!System.IO.File.Exists(path)) return 0;
                using (var fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    return FindSampleRateInBoxes(fs, 0, fs.Length, 0);
                }
            }
            catch (System.Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Walks ISO base media boxes between start and end. Each header is a 32-bit big-endian
        /// size followed by a four-character type. Size 1 means a 64-bit size follows and the
        /// header is 16 bytes; size 0 means the box runs to end. Recursion stops past depth 8 and
        /// enters only the container boxes that lead to the sample description.
        /// </summary>
        private static int FindSampleRateInBoxes(System.IO.FileStream stream, long start, long end, int depth)
        {
            if (depth > 8) return 0;
            long pos = start;
            byte[] header = new byte[16];
            while (pos + 8 <= end)
            {
                stream.Seek(pos, System.IO.SeekOrigin.Begin);
                if (stream.Read(header, 0, 8) < 8) break;
                long size = ((long)header[0] << 24) | ((long)header[1] << 16) | ((long)header[2] << 8) | header[3];
                int headerSize = 8;
                if (size == 1)
                {
                    if (stream.Read(header, 8, 8) < 8) break;
                    size = 0;
                    for (int i = 8; i < 16; i++) size = (size << 8) | header[i];
                    headerSize = 16;
                }
                else if (size == 0) size = end - pos;

                if (size < headerSize) break;

                string type = System.Text.Encoding.ASCII.GetString(header, 4, 4);
                long contentStart = pos + headerSize;
                long boxEnd = pos + size;

                if (type == "mp4a")
                {
                    return ReadMp4aSampleRate(stream, contentStart);
                }
                if (type == "stsd")
                {
                    // The stsd content begins with 4 bytes of version and flags and a 4-byte entry
                    // count; these are skipped to reach the sample entries.
                    int r = FindSampleRateInBoxes(stream, contentStart + 8, boxEnd, depth + 1);
                    if (r > 0) return r;
                }
                else if (type == "moov" || type == "trak" || type == "mdia" || type == "minf" || type == "stbl" || type == "udta")
                {
                    int r = FindSampleRateInBoxes(stream, contentStart, boxEnd, depth + 1);
                    if (r > 0) return r;
                }
                pos += size;
            }
            return 0;
        }

        /// <summary>
        /// Skips the first 24 bytes of the audio sample entry to reach the rate field, then takes
        /// the integer part of the 16.16 fixed-point rate. For example, bytes BB 80 00 00 give
        /// 0xBB80 = 48000.
        /// </summary>
        private static int ReadMp4aSampleRate(System.IO.FileStream stream, long contentStart)
        {
            byte[] data = new byte[4];
            stream.Seek(contentStart + 24, System.IO.SeekOrigin.Begin);
            if (stream.Read(data, 0, 4) < 4) return 0;
            uint rateField = (uint)((data[0] << 24) | (data[1] << 16) | (data[2] << 8) | data[3]);
            return (int)((rateField >> 16) & 65535);
        }
    }
}
