/*
 * Gets and sets a Vector2 position for each key, with keys typed as object.
 */
using UnityEngine;


public interface IMapPositionCache
{
    Vector2 GetPosition(object key);
    void SetPosition(object key, Vector2 value);
}
