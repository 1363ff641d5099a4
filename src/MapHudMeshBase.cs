/// <summary>
/// Base of the map's mesh layers (the picture and sprite layers of Map_KHD_Mesh, the label mesh
/// MapTextMesh).
/// </summary>
public abstract class MapHudMeshBase
{
}
