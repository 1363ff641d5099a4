/*
 * Builds wall meshes around groups of grid cells claimed by GridReplacer objects. EnableReplacer
 * and DisableReplacer update a shared map from cell index to the ids of enabled replacers, then
 * walk shared cells to collect every replacer connected to the one that changed. RefreshAirWall
 * tears down the wall objects of that set, numbers it into groups, gives each group a pooled
 * GameObject and has GenMesh raise a 10 unit high quad on each outer cell edge. Materials load
 * asynchronously into a cache by id and are reapplied to every replacer after each rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HappyEngine.Base;
using static PF_AStar;
using Unity.Collections;
using UnityEngine;
using XLua;

/// <summary>
/// The XLua attribute marks this type for calls from Lua.
/// </summary>
[LuaCallCSharp(GenFlag.No)]
public class SceneAirWallEfffectController : SingletonMonoBehaviour<SceneAirWallEfffectController>
{
    /// <summary>
    /// Enabled replacers keyed by m_iUsId; EnableReplacer and DisableReplacer check membership here
    /// to ignore repeat calls.
    /// </summary>
    Dictionary<ushort, GridReplacer> m_kAllGridReplacers = null;
    /// <summary>
    /// Every wall object ever created; CreateGameObject reuses inactive ones, and ClearAllData
    /// empties and hides them without destroying them.
    /// </summary>
    HashSet<GameObject> m_kAllAirWallGo = null;
    List<OverlapReplacerPair> m_kTmpGridReplacerPairs = null;
    /// <summary>
    /// Cell index to the ids of enabled replacers covering it. The value is a struct, so a changed
    /// list must be written back to the dictionary.
    /// </summary>
    Dictionary<int, FixedList32Bytes<ushort>> m_kTmpVerticeRepIdMap = null;
    /// <summary>
    /// Ids touched by the last enable or disable: the connected set of the changed replacer, which
    /// RefreshAirWall rebuilds.
    /// </summary>
    HashSet<ushort> m_kTmpOverlapRepIds = null;
    /// <summary>
    /// Holds the replacer just disabled and is empty after an enable; RefreshAirWall drops its
    /// object mapping.
    /// </summary>
    HashSet<ushort> m_kTmpRepBreakIds = null;
    HashSet<GameObject> m_kTmpChangedGo = null;
    HashSet<Mesh> m_kTmpEmptyMesh = null;
    /// <summary>
    /// Replacer id to the wall object drawing its group; all ids of one group point at the same
    /// object.
    /// </summary>
    Dictionary<ushort, GameObject> m_kTmpRepIdAirWallGoMap = null;
    
    private Material m_kDefaultMaterial = null;
    
    void Awake()
    {
        // All registries are created here, so no other method may run before Awake.
        m_kAllGridReplacers = new Dictionary<ushort, GridReplacer>();
        m_kAllAirWallGo = new HashSet<GameObject>();
        m_kTmpEmptyMesh = new HashSet<Mesh>();
        m_kTmpGridReplacerPairs = new List<OverlapReplacerPair>();
        m_kTmpChangedGo = new HashSet<GameObject>();
        m_kTmpVerticeRepIdMap = new Dictionary<int, FixedList32Bytes<ushort>>();
        m_kTmpOverlapRepIds = new HashSet<ushort>();
        m_kTmpRepBreakIds = new HashSet<ushort>();
        m_kTmpRepIdAirWallGoMap = new Dictionary<ushort, GameObject>();
        gameObject.layer = LayerMask.NameToLayer("SceneObject");
    }

    public void LoadDefaultMaterial(string sAssaetName = "scenedefaultairwallmat.mat")
    {
        UT_ResourceLoadManager.Instance.LoadUObjectAsync(sAssaetName, ReceiveDefaultMaterial);
    }

    private void ReceiveDefaultMaterial(UnityEngine.Object obj)
    {
        // A non-material asset leaves m_kDefaultMaterial null. Every enabled replacer is then
        // reassigned, so those on material id 0 that were built before the load finished now
        // receive it.
        m_kDefaultMaterial = obj as Material;
        RefreshMatIds();
    }
    
    private Dictionary<int, Material> _matlist = new Dictionary<int, Material>();
    private Dictionary<int, long> _matRidList = new Dictionary<int, long>();
    public void LoadMaterial(int matId, string matAssetName, Action<int> loadEnd)
    {
        // A cached id answers at once. Otherwise loadEnd runs after the async load completes, even
        // when the asset isn't a Material, so callers can't assume the id is in the cache
        // afterwards.
        if (_matlist.TryGetValue(matId, out var mat))
        {
            loadEnd?.Invoke(matId);
            return;
        }

        var r = UT_ResourceLoadManager.Instance.LoadUObjectAsync(matAssetName, obj =>
        {
            mat = obj as Material;
            if (mat == null)
            {
                Debug.LogError("SetMaterial mat is null! matAssetName:" + matAssetName);
                loadEnd?.Invoke(matId);
                return;
            }
            _matlist.TryAdd(matId, mat);
            loadEnd?.Invoke(matId);
        });
        // The request handle is kept so UnloadAllMaterial can release it by id.
        _matRidList.TryAdd(matId, r);
    }

    public void UnloadAllMaterial()
    {
        foreach (var kvp in _matlist)
        {
            int id = kvp.Key;

            if (_matRidList.TryGetValue(id, out long rid))
            {
                UT_ResourceLoadManager.Instance.UnLoadUObjectByID(rid);
            }
        }
        _matlist.Clear();
        _matRidList.Clear();
    }
    
    public void ClearAllData()
    {
        m_kAllGridReplacers.Clear();        
        foreach (var go in m_kAllAirWallGo)
        {
            go.GetComponent<MeshFilter>().mesh.Clear();
            go.SetActive(false);
        }

        m_kTmpGridReplacerPairs.Clear();
        m_kTmpChangedGo.Clear();
        m_kTmpVerticeRepIdMap.Clear();
        m_kTmpOverlapRepIds.Clear();
        m_kTmpRepBreakIds.Clear();
        m_kTmpRepIdAirWallGoMap.Clear();
        // Cached materials are released too, so LoadMaterial must be called again before any id
        // other than 0 can be applied.
        UnloadAllMaterial();
    }

    public void SetReplacerMatId(GridReplacer gridReplacer,int matId)
    {
        if (gridReplacer == null)
        {
            Debug.LogError("SetReplacerMatId gridReplacer is null");
            return;
        }
        // Only enabled replacers take a material; the id is stored after it is applied so
        // RefreshMatIds reapplies it after each rebuild.
        if (!m_kAllGridReplacers.ContainsKey(gridReplacer.m_iUsId))
        {
            return;
        }
        SetReplacerMatById(gridReplacer,matId);
        gridReplacer.m_iRGID = matId;
    }

    public void SetReplacerMatById(GridReplacer gridReplacer, int matId)
    {
        if (!m_kTmpRepIdAirWallGoMap.TryGetValue(gridReplacer.m_iUsId, out var go))
        {
            Debug.LogError(string.Format("SetReplacerMatById go is null! id:{0}", gridReplacer.m_iUsId));
            return;
        }
        if (!go.TryGetComponent<MeshRenderer>(out var meshRenderer))
        {
            Debug.LogError("SetReplacerMatById renderer is null!");
            return;
        }

        // Id 0 stands for the default material loaded by LoadDefaultMaterial.
        if (matId == 0)
        {
            meshRenderer.sharedMaterial = m_kDefaultMaterial;
            return;
        }
        // Any other id must already be in the cache from LoadMaterial, or the renderer keeps its
        // current material.
        if (!_matlist.TryGetValue(matId,out var mat))
        {
            Debug.LogError(string.Format("SetReplacerMatId mat is null! matId:{0}",matId));
            return;
        }
        meshRenderer.sharedMaterial = mat;
        meshRenderer.material = mat;

    }
    
    public void EnableReplacer(GridReplacer gridReplacer)
    {
        if (m_kAllGridReplacers.ContainsKey(gridReplacer.m_iUsId))
        {
            return;
        }
        gridReplacer.m_bIsReplaced = true;
        m_kAllGridReplacers.Add(gridReplacer.m_iUsId, gridReplacer);

        // The overlap set starts with the new id and the break set is emptied, which later tells
        // RefreshAirWall that this is a rebuild and not a removal.
        m_kTmpOverlapRepIds.Clear();
        m_kTmpRepBreakIds.Clear();
        m_kTmpOverlapRepIds.Add(gridReplacer.m_iUsId);

        foreach (var kvp in gridReplacer.m_kReplacerDatas)
        {
            if (!m_kTmpVerticeRepIdMap.TryGetValue(kvp.Key, out var repIds))
            {
                repIds = new FixedList32Bytes<ushort>();
            }

            // Example: replacer 1 covers cells 10 and 11, and replacer 2 is enabled on 11 and 12;
            // cell 11 becomes [1, 2], so id 1 joins the overlap set.
            repIds.Add(gridReplacer.m_iUsId);
            m_kTmpVerticeRepIdMap[kvp.Key] = repIds;

            if (repIds.Length > 1)
            {
                for (int i = 0; i < repIds.Length - 1; i++)
                {
                    m_kTmpOverlapRepIds.Add(repIds[i]);
                }
            }
        }

        m_kCacheRepIds.Clear();
        m_kCacheRepIds.AddRange(m_kTmpOverlapRepIds);
        // The walk starts from the neighbours only, since the new replacer's own cells were
        // handled above.
        m_kCacheRepIds.Remove(gridReplacer.m_iUsId);

        // Depth-first walk with m_kCacheRepIds as a stack: each popped replacer's cells add their
        // ids to the set, and ids new to the set are pushed, so it ends with every replacer
        // reachable through shared cells. In the example, walking 1 finds nothing new and the set
        // is {2, 1}.
        while(m_kCacheRepIds.Count>0)
        {
            var lastIndex = m_kCacheRepIds.Count - 1;
            var curRepId = m_kCacheRepIds[lastIndex];
            m_kCacheRepIds.RemoveAt(lastIndex);
            
            if (!m_kAllGridReplacers.TryGetValue(curRepId, out var curGridRep))
            {
                Debug.LogError(string.Format("m_kAllGridReplacers 中不存在 repId! curRepId:{0}", curRepId));
                continue;
            }

                foreach (var kvp in curGridRep.m_kReplacerDatas)
                {
                    if (!m_kTmpVerticeRepIdMap.TryGetValue(kvp.Key, out var repIds))
                    {
                        continue;
                    }

                    // Every id on the vertex is followed, since a replacer of the group may have
                    // been enabled after the one being walked.
                    if (repIds.Length > 1)
                    {
                        for (int i = 0; i < repIds.Length; i++)
                        {
                            if (m_kTmpOverlapRepIds.Add(repIds[i]))
                            {
                                m_kCacheRepIds.Add(repIds[i]);
                            }
                        }
                    }
                }
        }

        m_kCacheRepIds.Clear();
        
        RefreshAirWall();
    }

    public void DisableReplacer(GridReplacer gridReplacer)
    {
        if (!m_kAllGridReplacers.ContainsKey(gridReplacer.m_iUsId))
        {
            return;
        }
        // The flag is cleared here, but the registry entry is removed only after the walk below.
        gridReplacer.m_bIsReplaced = false;
        m_kTmpOverlapRepIds.Clear();
        m_kTmpRepBreakIds.Clear();
        m_kTmpRepBreakIds.Add(gridReplacer.m_iUsId);

        foreach (var kvp in gridReplacer.m_kReplacerDatas)
        {
            if (!m_kTmpVerticeRepIdMap.TryGetValue(kvp.Key, out var repIds))
            {
                continue;
            }

            // Ids sharing a cell with the removed replacer are collected before it is taken off
            // that cell; a cell left with no ids loses its key.
            if (repIds.Length > 1)
            {
                for (int i = 0; i < repIds.Length; i++)
                {
                    var curRepId = repIds[i];
                    if (curRepId != gridReplacer.m_iUsId)
                    {
                        m_kTmpOverlapRepIds.Add(repIds[i]);
                    }
                }
            }

            repIds.Remove(gridReplacer.m_iUsId);

            if (repIds.Length == 0)
            {
                m_kTmpVerticeRepIdMap.Remove(kvp.Key);
            }
            else
            {
                m_kTmpVerticeRepIdMap[kvp.Key] = repIds;
            }
        }

        // The walk starts from those neighbours over the updated cell map, so the removed replacer
        // can no longer link them. Example: 1 on cells 10 and 11, 2 on 11 and 12, 3 on 12 and 13;
        // disabling 2 leaves the set {1, 3}, and RefreshAirWall numbers 1 and 3 apart, giving two
        // walls.
        m_kCacheRepIds.Clear();
        m_kCacheRepIds.AddRange(m_kTmpOverlapRepIds);
        
        while(m_kCacheRepIds.Count>0)
        {
            var lastIndex = m_kCacheRepIds.Count - 1;
            var curRepId = m_kCacheRepIds[lastIndex];
            m_kCacheRepIds.RemoveAt(lastIndex);
            
            if (m_kAllGridReplacers.TryGetValue(curRepId, out var curGridRep))
            {
                foreach (var kvp in curGridRep.m_kReplacerDatas)
                {
                    if (!m_kTmpVerticeRepIdMap.TryGetValue(kvp.Key, out var repIds))
                    {
                        continue;
                    }
                    if (repIds.Length > 0)
                    {
                        for (int i = 0; i < repIds.Length; i++)
                        {
                            if(m_kTmpOverlapRepIds.Add(repIds[i]))
                            {
                                m_kCacheRepIds.Add(repIds[i]);
                            }
                        }
                    }
                }
            }
        }

        m_kCacheRepIds.Clear();
        
        // Removed before the rebuild, so RefreshAirWall skips it when numbering groups.
        RemoveGridReplacer(gridReplacer.m_iUsId);
        RefreshAirWall();
    }
    
    void RemoveGridReplacer(ushort repUID)
    {
        m_kAllGridReplacers.Remove(repUID);
    }
    
    bool HasGridReplacer(ushort repUID)
    {
        return m_kAllGridReplacers.ContainsKey(repUID);
    }

    GameObject CreateGameObject()
    {
        // Any inactive pooled object is reused; GenMesh clears its mesh before filling it.
        foreach (var letter in m_kAllAirWallGo)
        {
            if (!letter.activeSelf)
            {
                return letter;
            }
        }

        var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        // Each new object gets its own Mesh and sits at the controller's origin with unit scale,
        // so the cell coordinates used in GenMesh are local units of this transform.
        go.GetComponent<MeshFilter>().mesh = new Mesh();
        go.GetComponent<MeshRenderer>().material = m_kDefaultMaterial;
        var thisTransform = go.transform;
        thisTransform.transform.SetParent(transform, false);
        thisTransform.localScale = Vector3.one;
        thisTransform.localPosition = Vector3.zero;
        thisTransform.localRotation = Quaternion.identity;

        m_kAllAirWallGo.Add(go);
        return go;
    }
    
    void RefreshAirWall()
    {
        m_kTmpChangedGo.Clear();
        // A disabled replacer with no neighbours: only its own object is hidden, emptied and given
        // the default material back, and nothing is rebuilt.
        if (m_kTmpRepBreakIds.Count > 0 && m_kTmpOverlapRepIds.Count == 0)
        {
            var repId = m_kTmpRepBreakIds.FirstOrDefault();
            var go = m_kTmpRepIdAirWallGoMap[repId];
            go.SetActive(false);
            if (go.TryGetComponent<MeshFilter>(out var meshFilter))
            {
                meshFilter.mesh.Clear();
            }
            if (go.TryGetComponent<MeshRenderer>(out var meshRenderer))
            {
                meshRenderer.sharedMaterial = m_kDefaultMaterial;
            }
            m_kTmpRepIdAirWallGoMap.Remove(repId);
            return;
        }
        
        // Objects of every touched id are hidden and emptied, and their mappings dropped, before
        // renumbering; ids of one group share an object, so it may be hit more than once. A newly
        // enabled id has no mapping yet and is skipped.
        foreach (var repId in m_kTmpOverlapRepIds)
        {
            if (!m_kTmpRepIdAirWallGoMap.TryGetValue(repId, out var go))
            {
                m_kTmpRepIdAirWallGoMap.Remove(repId);
                continue;
            }

            go.SetActive(false);
            if (go.TryGetComponent<MeshFilter>(out var meshFilter))
            {
                meshFilter.mesh.Clear();
            }

            m_kTmpRepIdAirWallGoMap.Remove(repId);
        }
        
        // The disabled id isn't in the overlap set, so its mapping is dropped here.
        if (m_kTmpRepBreakIds.Count > 0)
        {
            var repId = m_kTmpRepBreakIds.FirstOrDefault();
            var go = m_kTmpRepIdAirWallGoMap[repId];
            go.SetActive(false);
            if (go.TryGetComponent<MeshFilter>(out var meshFilter))
            {
                meshFilter.mesh.Clear();
            }

            m_kTmpRepIdAirWallGoMap.Remove(repId);
        }

        // start! rebuild mesh.
        var count = 0;
        m_kTmpMeshRepIdsPair.Clear();
        var overlapMap = m_kTmpMeshRepIdsPair;
        // Gives each group a number from 1 to count. A replacer that starts a new group takes the
        // next number, and the vertex-sharers of each replacer join that replacer's group. Example:
        // A and B share a vertex, C stands alone, so A=1, B=1, C=2.
        foreach (var repId in m_kTmpOverlapRepIds)
        {
            if (!m_kAllGridReplacers.TryGetValue(repId, out var replacer))
            {
                continue;
            }

            if (!overlapMap.ContainsKey(replacer.m_iUsId))
            {
                count++;
                overlapMap.Add(replacer.m_iUsId, count);
            }

            foreach (var kvp in replacer.m_kReplacerDatas)
            {
                if (!m_kTmpVerticeRepIdMap.TryGetValue(kvp.Key, out var repIds))
                {
                    continue;
                }

                for (int i = 0; i < repIds.Length; i++)
                {
                    if (!overlapMap.ContainsKey(repIds[i]))
                    {
                        overlapMap.Add(repIds[i], overlapMap[replacer.m_iUsId]);
                    }
                }
            }
        }

        // Each object is activated right away, otherwise the next CreateGameObject call would hand
        // back the same inactive object for the next group.
        for (int i = 1; i <= count; i++)
        {
            var go = CreateGameObject();
            go.SetActive(true);

            foreach (var kvp in overlapMap)
            {
                if (kvp.Value != i)
                {
                    continue;
                }

                // Removing before TryAdd replaces any leftover mapping, so each id ends up on this
                // round's object.
                if (m_kTmpRepIdAirWallGoMap.ContainsKey(kvp.Key))
                {
                    m_kTmpRepIdAirWallGoMap.Remove(kvp.Key);
                }

                m_kTmpRepIdAirWallGoMap.TryAdd(kvp.Key, go);
            }
        }

        for (int i = 1; i <= count; i++)
        {
            m_kCacheGridReps.Clear();
            foreach (var kvp in overlapMap)
            {
                if (kvp.Value != i)
                {
                    continue;
                }

                if (!m_kAllGridReplacers.TryGetValue(kvp.Key, out var curRep))
                {
                    continue;
                }
                
                m_kCacheGridReps.Add(curRep);
            }

            // Groups are meshed only after every id is mapped, since GenMesh finds its object
            // through the first replacer's mapping.
            GenMesh(m_kCacheGridReps);
        }
        
        m_kCacheGridReps.Clear();
        
        // Rebuilt objects may come fresh from the pool, so each replacer's stored material id is
        // applied again.
        RefreshMatIds();
    }

    void RefreshMatIds()
    {
        foreach (var kvp  in m_kAllGridReplacers)
        {
            var replacer = kvp.Value;
            SetReplacerMatById(replacer, replacer.m_iRGID);
        }
    }
    
    /// <summary>
    /// m_kOwnerRepEdges holds edge end points in pairs, entries 2k and 2k+1 forming one edge.
    /// </summary>
    readonly List<Vector2Int> m_kOwnerRepEdges = new List<Vector2Int>();
    readonly List<Vector3> m_kTmpMeshVertices = new List<Vector3>();
    readonly List<int> m_kTmpMeshIndices = new List<int>();
    readonly List<Vector2> m_kTmpMeshUV = new List<Vector2>();
    HashSet<int> m_kTmpOwnerVertices = new HashSet<int>();
    readonly List<ushort> m_kCacheRepIds = new List<ushort>();
    List<GridReplacer> m_kCacheGridReps = new List<GridReplacer>();
    readonly Dictionary<ushort, int> m_kTmpMeshRepIdsPair = new Dictionary<ushort, int>();
    public void GenMesh(List<GridReplacer> curGroupReps)
    {
        if (curGroupReps == null)
        {
            Debug.LogError("GenMesh curGroupReps is null!");
            return;
        }
        if (curGroupReps.Count <= 0)
        {
            Debug.LogError(string.Format("GenMesh curGroupReps.count is lessEqual 0! count:{0}", curGroupReps.Count));
            return;
        }
        
        var firstRep = curGroupReps[0];
        if (firstRep == null)
        {
            Debug.LogError("GenMesh firstRep is null!");
            return;
        }

        if (!m_kTmpRepIdAirWallGoMap.TryGetValue(firstRep.m_iUsId, out var go))
        {
            Debug.LogError(string.Format("GenMesh go is null! firstRep.id:{0}", firstRep.m_iUsId));
            return;
        }
        if (!go.TryGetComponent<MeshFilter>(out var meshFilter))
        {
            Debug.LogError(string.Format("GenMesh meshFilter is null! rep.id:{0}", firstRep.m_iUsId));
            return;
        }

        var mesh = meshFilter.mesh;
        mesh.Clear();

        // all verticels contained by these replacers.
        m_kTmpOwnerVertices.Clear();
        // Union of the group's cells; a cell shared by two replacers counts once, so shared cells
        // add no inner wall.
        foreach (var rep in curGroupReps)
        {
            foreach (var i in rep.m_kReplacerDatas.Keys)
            {
                if (!m_kTmpOwnerVertices.Contains(i))
                {
                    m_kTmpOwnerVertices.Add(i);
                }
            }
        }

        // get egde
        m_kOwnerRepEdges.Clear();

        // A side of cell (x, z) gets an edge when the cell next to it is not in the group, using
        // corners between (x, z) and (x+1, z+1). A lone cell (3, 5) gives four edges, e.g. (4,
        // 5)-(4, 6) on its +x side; two cells side by side give six, the shared side being
        // skipped.
        foreach (var v in m_kTmpOwnerVertices)
        {
            var verticle = PF_AStar.Index2Coord(v);
            var vX = verticle.Item1;
            var vZ = verticle.Item2;
            if (!m_kTmpOwnerVertices.Contains(PF_AStar.Coord2Index(vX + 1, vZ)))
            {
                m_kOwnerRepEdges.Add(new Vector2Int(vX+1, vZ));
                m_kOwnerRepEdges.Add(new Vector2Int(vX+1, vZ+1));
            }            
            if (!m_kTmpOwnerVertices.Contains(PF_AStar.Coord2Index(vX - 1, vZ)))
            {
                m_kOwnerRepEdges.Add(new Vector2Int(vX, vZ));
                m_kOwnerRepEdges.Add(new Vector2Int(vX, vZ+1));
            }            
            if (!m_kTmpOwnerVertices.Contains(PF_AStar.Coord2Index(vX, vZ + 1)))
            {
                m_kOwnerRepEdges.Add(new Vector2Int(vX, vZ+1));
                m_kOwnerRepEdges.Add(new Vector2Int(vX+1, vZ+1));
            }
            if (!m_kTmpOwnerVertices.Contains(PF_AStar.Coord2Index(vX, vZ - 1)))
            {
                m_kOwnerRepEdges.Add(new Vector2Int(vX, vZ));
                m_kOwnerRepEdges.Add(new Vector2Int(vX+1, vZ));
            }

        }

        m_kTmpOwnerVertices.Clear();
        
        // tmpValue for height
        var tmpHeight = 0f;
        // One base height serves the whole group, taken from the first edge point accepted. When
        // RoSpace.Obf_a is set, the first point passing RoSpace.Obf_VU gives RoSpace.Obf_wU;
        // otherwise, with a PF_AStar instance, the first point where IsValidPos is false gives
        // GetLocationMeshHeight. If no point is accepted the height stays 0.
        foreach (var ve in m_kOwnerRepEdges)
        {
            if (RoSpace.Obf_a)
            {
                if (!RoSpace.Obf_VU(ve.x,ve.y))
                {
                    continue;
                }

                tmpHeight = RoSpace.Obf_wU(ve.x, ve.y);
                break;
            }

            if (PF_AStar.Instance != null)
            {
                if (PF_AStar.Instance.IsValidPos(ve.x, ve.y))
                {
                    continue;
                }

                tmpHeight = PF_AStar.GetLocationMeshHeight(ve.x, 0, ve.y);
                break;
            }
        }

        const float curHeight = 10;
        m_kTmpMeshVertices.Clear();
        m_kTmpMeshIndices.Clear();
        m_kTmpMeshUV.Clear();

        // Each edge becomes one quad: bottom and top of the first point, then top and bottom of
        // the second, 10 units apart, with UVs running 0 to 1 across and up and two triangles
        // (0,1,2) and (0,2,3).
        for (int i = 0; i < m_kOwnerRepEdges.Count; i += 2)
        {
            var somePoint = m_kOwnerRepEdges[i];
            var anotherPoint = m_kOwnerRepEdges[i+1];
            var startIndex = m_kTmpMeshVertices.Count;
            
            m_kTmpMeshVertices.Add(new Vector3(somePoint.x, tmpHeight, somePoint.y));
            m_kTmpMeshVertices.Add(new Vector3(somePoint.x, tmpHeight + curHeight, somePoint.y));
            m_kTmpMeshVertices.Add(new Vector3(anotherPoint.x, tmpHeight + curHeight, anotherPoint.y));
            m_kTmpMeshVertices.Add(new Vector3(anotherPoint.x, tmpHeight, anotherPoint.y));
            
            m_kTmpMeshUV.Add(new Vector2(0,0));
            m_kTmpMeshUV.Add(new Vector2(0,1));
            m_kTmpMeshUV.Add(new Vector2(1,1));
            m_kTmpMeshUV.Add(new Vector2(1,0));
            
            m_kTmpMeshIndices.Add(startIndex);
            m_kTmpMeshIndices.Add(startIndex+1);
            m_kTmpMeshIndices.Add(startIndex+2);
            m_kTmpMeshIndices.Add(startIndex);
            m_kTmpMeshIndices.Add(startIndex+2);
            m_kTmpMeshIndices.Add(startIndex+3);
        }
        
        mesh.SetVertices(m_kTmpMeshVertices);
        mesh.SetUVs(0,m_kTmpMeshUV);
        mesh.SetIndices(m_kTmpMeshIndices, MeshTopology.Triangles, 0);
        // Passing false keeps the mesh data readable on the CPU side.
        mesh.UploadMeshData(false);
        
        m_kTmpMeshVertices.Clear();
        m_kTmpMeshUV.Clear();
        m_kTmpMeshIndices.Clear();
        m_kOwnerRepEdges.Clear();
    }

    /// <summary>
    /// Holds a pair of replacer ids; it is the element type of m_kTmpGridReplacerPairs.
    /// </summary>
    private struct OverlapReplacerPair
    {
        public ushort m_kFirstRepId;
        public ushort m_kSecondRepId;
    }
}
