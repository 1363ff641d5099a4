// Stand-in for Wwise's audio input source (AkAudioInputManager, AkAudioFormat, AkChannelConfig): the event is posted through AkSoundEngine, which starts nothing here (playing id 0), so no callback is ever pulled.
using UnityEngine;

public class AkChannelConfig
{
    public uint uNumChannels;

    // A standard configuration is a speaker mask: one channel per bit (4 = centre, 3 = left and right).
    public void SetStandard(uint in_uChannelMask)
    {
        uint n = 0;
        for (uint m = in_uChannelMask; m != 0; m &= m - 1)
            n++;
        uNumChannels = n;
    }

    public void SetAnonymous(uint in_uNumChannels) => uNumChannels = in_uNumChannels;
}

public class AkAudioFormat
{
    public uint uSampleRate;
    public AkChannelConfig channelConfig = new AkChannelConfig();

    public uint GetNumChannels() => channelConfig.uNumChannels;
}

public static class AkAudioInputManager
{
    public delegate bool AudioSamplesDelegate(uint playingID, uint channelIndex, float[] samples);
    public delegate void AudioFormatDelegate(uint playingID, AkAudioFormat format);

    public static uint PostAudioInputEvent(string akEventName, GameObject gameObject, AudioSamplesDelegate sampleDelegate, AudioFormatDelegate formatDelegate = null)
        => AkSoundEngine.PostEvent(akEventName, gameObject);
}
