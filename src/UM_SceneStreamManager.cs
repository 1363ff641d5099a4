using System.Collections.Generic;
using Google.Protobuf.Collections;
using HappyEngine.Base;
using UnityEngine;
using SceneStream;

/// <summary>
/// One streamed area: the instances to merge, their materials, and the single mesh they are merged
/// into.
/// </summary>
public class SceneStreamChunk {
    public CombineInstance[] Combines;
    public Material[] Materials;
    public Mesh CombinedMesh;
    public GameObject Root;
    public float CreateTime;
    public bool NeedsCombine;

    public void Combine() {
        // The false argument keeps one submesh per instance, so submesh k lines up with
        // Materials[k]; lightmap data is used to rewrite UVs.
        CombinedMesh.CombineMeshes(Combines, false, true, true);
        NeedsCombine = false;
    }
}

public class UM_SceneStreamManager : MonoBehaviour {
    public TextAsset textAsset;

    private MapInfo streamData;
    private List<int> excludedIds = new List<int>(32);
    private Dictionary<string, long> meshLoadIds = new Dictionary<string, long>(64);
    // One empty mesh per mesh name still loading, shared by every instance waiting on it.
    private Dictionary<string, Mesh> pendingMeshes = new Dictionary<string, Mesh>();
    private List<long> materialLoadIds = new List<long>(128);
    private SceneStreamChunk[] chunks;

    private void Awake() {
        streamData = MapInfo.Parser.ParseFrom(textAsset.bytes);
        chunks = new SceneStreamChunk[streamData.MKMapElements.Count];

        SingletonMonoBehaviour<LC_WorldManager>.Instance.SetSceneStreamManager(this);
    }

    public void LoadChunkAt(Transform target) {
        var t = target.position;
        // Grid cell from world X and Z; each cell is MISplitCount units wide. With MISplitCount 64,
        // a target at (130, y, 70) gives cell (2, 1).
        var x = (int)(t.x / streamData.MISplitCount);
        var y = (int)(t.z / streamData.MISplitCount);

        // Row-major index with MIRow cells per row. There is no range check, so positions outside
        // the grid or below zero index out of bounds.
        var index = y * streamData.MIRow + x;

        // A cell loads only once; later calls for the same cell do nothing.
        if (chunks[index] != null) {
            return;
        }

        LoadChunk(index, x, y);
    }

    // Unloads every loaded chunk but the one under the target at once; the meshes and materials
    // stay loaded for chunks that come back, until ReleaseAll.
    public void ForceUnLoad(Transform target) {
        var t = target.position;
        var keep = (int)(t.z / streamData.MISplitCount) * streamData.MIRow + (int)(t.x / streamData.MISplitCount);
        for (var index = 0; index < chunks.Length; index++) {
            if (index == keep || chunks[index] == null) {
                continue;
            }

            Destroy(chunks[index].Root);
            chunks[index] = null;
        }
    }

    public void LoadChunk(int index, int x, int y) {
        var i = streamData.MKMapElements[index];

        var arr = new int[i.MKID.Count];
        var count = 0;

        var combines = new List<CombineInstance>(64);
        var indexRefs = new List<int>();

        for (var j = 0; j < arr.Length; j++) {
            // Excluded ids get no combine entry and no material, so later indices follow only the
            // included instances.
            if (excludedIds.Contains(i.MKID[j])) {
                arr[j] = 0;
                continue;
            }

            count++;

            var combineIndex = combines.Count;

            // Each instance owns 16 floats of matrix and 4 floats each of baked and realtime
            // lightmap scale-offset.
            var start = j * 16;
            var t = j * 4;

            var float32S = i.MKWorldMatrix4X4;

            var tempCombine = new CombineInstance {
                transform = new Matrix4x4 {
                    m00 = float32S[start],
                    m01 = float32S[start + 1],
                    m02 = float32S[start + 2],
                    m03 = float32S[start + 3],
                    m10 = float32S[start + 4],
                    m11 = float32S[start + 5],
                    m12 = float32S[start + 6],
                    m13 = float32S[start + 7],
                    m20 = float32S[start + 8],
                    m21 = float32S[start + 9],
                    m22 = float32S[start + 10],
                    m23 = float32S[start + 11],
                    m30 = float32S[start + 12],
                    m31 = float32S[start + 13],
                    m32 = float32S[start + 14],
                    m33 = float32S[start + 15]
                },
                lightmapScaleOffset = new Vector4 {
                    x = i.MLightmapScaleOffset[t],
                    y = i.MLightmapScaleOffset[t + 1],
                    z = i.MLightmapScaleOffset[t + 2],
                    w = i.MLightmapScaleOffset[t + 3]
                },
                realtimeLightmapScaleOffset = new Vector4 {
                    x = i.MRealtimeLightmapScaleOffset[t],
                    y = i.MRealtimeLightmapScaleOffset[t + 1],
                    z = i.MRealtimeLightmapScaleOffset[t + 2],
                    w = i.MRealtimeLightmapScaleOffset[t + 3]
                }
            };

            var meshPath = i.MKMeshPaths[j];

            // One load per mesh name across all chunks; later instances reuse the same load id.
            if (!meshLoadIds.ContainsKey(i.MKMeshPaths[j])) {
                var tempID =
                    UT_ResourceLoadManager.Instance.LoadUObjectAsync(i.MKMeshPaths[j], OnMeshLoaded);
                meshLoadIds.Add(i.MKMeshPaths[j], tempID);
            }

            var idItem = meshLoadIds[i.MKMeshPaths[j]];

            var itemObj = UT_ResourceLoadManager.Instance.GetIDObject(idItem);

            // Until the mesh arrives an empty mesh stands in, so the first merge can still run; all
            // instances waiting on one name share it, and the load swaps it out in every chunk.
            if (itemObj == null) {
                if (!pendingMeshes.TryGetValue(meshPath, out var placeholder)) {
                    placeholder = new Mesh();
                    pendingMeshes.Add(meshPath, placeholder);
                }
                tempCombine.mesh = placeholder;
            } else {
                tempCombine.mesh = itemObj as Mesh;
            }

            combines.Add(tempCombine);

            indexRefs.Add(j);

            arr[j] = 1;

            // Replaces the name's placeholder in every loaded chunk and merges those chunks again.
            // It relies on the chunks being stored by then.
            void OnMeshLoaded(Object m) {
                if (chunks == null || !pendingMeshes.TryGetValue(meshPath, out var placeholder)) {
                    return;
                }
                pendingMeshes.Remove(meshPath);
                foreach (var chunk in chunks) {
                    if (chunk == null) {
                        continue;
                    }
                    var changed = false;
                    for (var k = 0; k < chunk.Combines.Length; k++) {
                        if (chunk.Combines[k].mesh == placeholder) {
                            chunk.Combines[k].mesh = m as Mesh;
                            changed = true;
                        }
                    }
                    if (changed) {
                        chunk.Combine();
                    }
                }
            }
        }

        var materialArray = new Material[count];
        MeshRenderer chunkRenderer = null;

        for (var j = 0; j < count; j++) {
            // Copied per pass so each callback fills its own material slot.
            var slot = j;
            var idMaterial =
                UT_ResourceLoadManager.Instance.LoadUObjectAsync(i.MKMaterialPaths[indexRefs[j]], OnMaterialLoaded);
            materialLoadIds.Add(idMaterial);

            void OnMaterialLoaded(Object m) {
                materialArray[slot] = m as Material;
                // The renderer keeps a copy of the array, so a slot filled after it was made is
                // handed to it again.
                if (chunkRenderer != null) {
                    chunkRenderer.sharedMaterials = materialArray;
                }
            }
        }

        var tempObj = new GameObject($"Combine({x},{y})");
        var filter = tempObj.AddComponent<MeshFilter>();
        tempObj.transform.parent = transform;
        filter.sharedMesh = new Mesh();
        chunkRenderer = tempObj.AddComponent<MeshRenderer>();
        chunkRenderer.sharedMaterials = materialArray;

        chunks[index] = new SceneStreamChunk();
        chunks[index].Combines = combines.ToArray();
        chunks[index].Materials = materialArray;
        chunks[index].CombinedMesh = filter.sharedMesh;
        chunks[index].Root = tempObj;
        chunks[index].CreateTime = Time.realtimeSinceStartup;

        chunks[index].Combine();
    }

    public void ReleaseAll() {
        for (var i = 0; i < materialLoadIds.Count; i++) {
            UT_ResourceLoadManager.Instance.UnLoadUObjectByID(materialLoadIds[i]);
        }

        materialLoadIds.Clear();

        // Left null after release, so calling this a second time or loading afterwards throws.
        materialLoadIds = null;

        foreach (var keyValuePair in meshLoadIds) {
            var id = keyValuePair.Value;
            UT_ResourceLoadManager.Instance.UnLoadUObjectByID(id);
        }

        meshLoadIds.Clear();

        meshLoadIds = null;

        chunks = null;
    }

    private void OnDestroy() {
        // Handles are released before deregistering from the world manager.
        ReleaseAll();
        SingletonMonoBehaviour<LC_WorldManager>.Instance.SetSceneStreamManager(null);
    }
}
