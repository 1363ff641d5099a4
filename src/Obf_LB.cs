using UnityEngine.Playables;

/// <summary>
/// Mixer of the camera track. Nothing in the first commit reads the camera clips' values, so it
/// mixes nothing of its own.
/// </summary>
public class Obf_LB : PlayableBehaviour
{
}
