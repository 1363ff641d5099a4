/*
 * A source of MMeshVertexData and a material, with Action listeners that callers add and remove.
 */
using System;


public interface IMeshVertexProvider
{
    MMeshVertexData GetVertexData();
    UnityEngine.Material GetMaterial();
    void AddListener(Action action);
    void RemoveListener(Action action);
}
