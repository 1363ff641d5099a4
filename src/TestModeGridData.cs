using UnityEngine;

/// <summary>
/// Loads the siege ladder grid once at start; the returned id is kept in testModelId.
/// </summary>
public class TestModeGridData : MonoBehaviour
{
    int testModelId = 0;
    private PF_AStar.GridReplacer repalcer;
    // Start is called before the first frame update
    void Start()
    {        
        testModelId = ModelAstarHelper.LoadAndGetId("mgd_siege_ladder.bytes");   
    }

    // Update is called once per frame
    void Update()
    {

    }
}
