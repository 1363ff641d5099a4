using UnityEngine;

/// <summary>
/// The project's physics layers by name: the layer id (ID_) and the ray cast mask (MASK_). A name
/// the layer settings lack gives id -1 and an empty mask.
/// </summary>
public static class UT_Layer
{
    public static int ID_GROUND => LayerMask.NameToLayer("Ground");
    public static int MASK_GROUND => LayerMask.GetMask("Ground");
    public static int MASK_SCENEOBJECT => LayerMask.GetMask("SceneObject");
    public static int MASK_MONSTER => LayerMask.GetMask("Monster");
    public static int MASK_NPC => LayerMask.GetMask("NPC");
}
