// Stand-in for AVPro Video's MediaPlayer (RenderHeads.Media.AVProVideo): the path it was given and its mute flag; no platform decoder is behind it here, so Control is null until one is set.
namespace RenderHeads.Media.AVProVideo
{
    public class MediaPlayer : UnityEngine.MonoBehaviour
    {
        public bool AudioMuted { get; set; }
        public MediaPath MediaPath { get; set; }
        public IMediaControl Control { get; set; }
    }

    public class MediaPath
    {
        public MediaPath(string path) { Path = path; }

        public string Path { get; }

        public string GetResolvedFullPath() => Path;
    }

    // The playing media's audio, as the platform decoder hands it out.
    public interface IMediaControl
    {
        int GetAudioChannelCount();
        int GetAudioBufferedSampleCount();
        // Copies up to sampleCount interleaved samples into buffer; returns how many it copied.
        int GrabAudio(float[] buffer, int sampleCount, int channelCount);
        bool IsPlaying();
    }
}
