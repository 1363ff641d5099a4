using UnityEngine;

/// <summary>
/// Both callbacks are empty, so this component has no per-frame effect.
/// </summary>
public class SplitTool : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
