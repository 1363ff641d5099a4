/// <summary>
/// The dual Kawase blur's strength: how many times the picture is halved and doubled again, and
/// how far apart the samples are.
/// </summary>
public class DualKawaseBlurSettings
{
    public int iterations = 3;
    public float offset = 1f;
}
