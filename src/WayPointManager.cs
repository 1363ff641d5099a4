/*
 * Holds a waypoint map at runtime. Ground-level waypoint references are read per cell from an open
 * file, higher-layer references sit in a dictionary keyed by packed (x, z, layer), and waypoint
 * nodes sit in a dictionary by id. ReadFromFile keeps the file pointer, reads width and height,
 * and loads the layer pairs and nodes stored after the ground grid. LoadNormalLayerData later
 * seeks back into that same file for each lookup. GetWayPointRef routes layer 0 to the file and
 * other layers to the dictionary. FindNearestWayRefPath walks node links greedily toward a target
 * and falls back to Obf_bAA when the walk fails. Release returns nodes to their pool, frees the
 * read buffer and closes the file.
 */
using HappyEngine;
using HappyEngine.Runtime;
using HappyEngine.Runtime.NewRuntimeSystem;
using SceneEditor.Data;
using System;
using System.Collections.Generic;
using HappyEngine.Base;
using UnityEngine;

/// <summary>
/// A link from a node to another node, with its cost. Dispose zeroes both fields and Revive does
/// nothing.
/// </summary>
public class WayPointLink : IPool, IDisposable
{
    public int PointId;      // pointId
    public float Cost;    //cost真实距离
    public void Dispose()
    {
        PointId = 0;
        Cost = 0;
    }

    public void Revive()
    {
       
    }
}
public partial class WayPointMapRuntimeData
{
    // 存储所有路点信息的字典
    // Key: 路点唯一ID (WayPointInfo.Id), Value: 路点节点信息
    public Dictionary<uint, WayPointNodeInfo> m_kWayPointNodeDict = new();
    private static readonly int MAX_INDEX_NUM = (int)Mathf.Pow(2, 11);
    private static readonly int MAX_LAYER_NUM = (int)Mathf.Pow(2, 8);
    private Dictionary<int, int> m_kWayRefDict = new();
    
    //gridLayerkey对应的路点(layer>0)
    public Dictionary<int, uint> m_kGridLayerDict = new();
    
    //掩码
    public uint m_uWidth;
    /// <summary>
    /// Height is the cell stride along x: both GetGridIndex and the serializer rely on it.
    /// </summary>
    public uint m_uHeight;
    
    // 用于存储和重建路径的列表
    private List<uint> m_kPathIdList = new();
    
    // --- NormalData 加载支持 ---
    private string m_strFilePath = "";
    private IntPtr m_pReadBuffer = IntPtr.Zero; // unmanaged buffer used to read the 4-byte refId
    
    // 新格式的 offset 定义
    private int m_iRefIdSize = 4;   // 路点ID大小 (sizeof(int))
    private int m_iHeaderSize = 8;   // width(4) + height(4) 头部信息大小
    private int m_iNormalDataCountSize = 4;   // normalDataCount(4) 索引数据标记大小
    
    // Dijkstra / 路径重建 临时数组（复用以减少 GC）
    private List<int> m_kDijkstraList = new();
    private Dictionary<int,int> m_kDijkstraIndexDict = new();
    private Dictionary<int, int> m_kDijkstraPrevDict;
    private Dictionary<int, bool> m_kDijkstraVisitedDict;
    private Dictionary<int, float> m_kDijkstraDistDict;
    /// <summary>
    /// This list is the one FindNearestWayRefPath returns, and it is cleared at the start of the
    /// next call, so a caller that keeps a path must copy it.
    /// </summary>
    private List<int> m_kPath = new();
    
    // FindNearestWayRefPath 临时复用集合
    private HashSet<int> m_kVisited = new();
    
    // FindNearestWayRefPath 临时数组（复用以减少 GC）
    private List<WayRefCandidate> m_kCandidates = new();
    
    // NormalData
    public FilePtrInfo m_kGridDataFilePtr;
    /// <summary>
    /// 打开路点文件
    /// 文件内容：
    ///     8 bytes  width, height
    ///     4 bytes  normalDataCount
    ///     width*height*4 bytes NormalDataArray      refid(int32)
    ///     4 bytes  gridLayerCount, gridLayerCount*8 bytes (gridLayerKey, wayPointRef)
    ///     4 bytes  wayPointCount, 路点数据
    /// 
    /// NormalData 采用动态加载，根据坐标偏移读取而不是全部加载
    /// </summary>
    private void OpenGridDataFile()
    {
        if (string.IsNullOrEmpty(m_strFilePath))
            return;
        // Replaces m_kGridDataFilePtr. It does nothing until ReadFromFile has recorded a path.
        m_kGridDataFilePtr = Singleton<NewResourceManager>.Instance.OpenFile(m_strFilePath, false);
    }

    private unsafe int ReadIntFromFile(nint filePtr, int offset)
    {
        if (filePtr == IntPtr.Zero)
        {
            UnityEngine.Debug.LogError("filePtr is null!");
            return 0;
        }

        // Seeks to the given absolute offset and reads four bytes into a stack buffer. A zero
        // pointer or a short read yields 0, which callers cannot tell apart from a stored 0.
        Span<byte> o4Bytes = stackalloc byte[4];
        FileStreamNI.SeekTo(filePtr, offset, 0);
        fixed (byte* p = o4Bytes)
        {
            int iRealReaded = FileStreamNI.ReadFile(filePtr, (IntPtr)p, 4);
            if (iRealReaded != 4)
                return 0;
            return *((int*)p);
        }
    }
    private void CloseGridDataFile()
    {
        if (string.IsNullOrEmpty(m_strFilePath))
            return;
        
        // Closes the file by path through the load manager, then drops the pointer; after that,
        // LoadNormalLayerData logs an error and returns 0.
        UT_ResourceLoadManager.Instance.CloseFile(m_strFilePath);
        m_kGridDataFilePtr = null;
    }
    /// <summary>
    /// filePtrInfo must already be open. filePath is kept only so that OpenGridDataFile and
    /// CloseGridDataFile can use it later.
    /// </summary>
    public unsafe void ReadFromFile(FilePtrInfo filePtrInfo, string filePath)
    {
        if (filePtrInfo == null)
        {
            GS_Debug.LogError("WayPointMapRuntimeData ReadFromFile filePtr is null!");
            return;
        }
        
        try
        {
            m_strFilePath = filePath;
            // Width and height are the first two ints at StartOffset. The ground grid that follows
            // them stays in the file.
            m_uWidth = (uint)ReadIntFromFile(filePtrInfo.FilePtr, filePtrInfo.StartOffset);
            m_uHeight = (uint)ReadIntFromFile(filePtrInfo.FilePtr, filePtrInfo.StartOffset + 4);
            // Stored before the layer block is checked, so layer 0 lookups still work when the
            // method returns early below.
            m_kGridDataFilePtr = filePtrInfo;

            // 头部 + 索引数据标记 + NormalData 之后是 gridLayer 与路点数据
            int normalDataEnd = m_iHeaderSize + m_iNormalDataCountSize + (int)(m_uWidth * m_uHeight) * 4;
            // normalDataEnd is 12 + width*height*4, which is 28 for a 2 by 2 grid. Everything from
            // there up to FileSize is read in one block.
            int fileSize = filePtrInfo.FileSize;
            int leftSizeBytes = fileSize - normalDataEnd;
            if (leftSizeBytes <= 0)
            {
                UnityEngine.Debug.LogWarning("路点数据为空");
                return;
            }

            // The block is freed both after a short read and after parsing.
            IntPtr tempReadBuffer = SingletonMonoBehaviour<MemoryBufferFactory>.Instance.AllocateBlock(leftSizeBytes, MemoryTag.WayPoint);
            if (tempReadBuffer == IntPtr.Zero)
            {
                UnityEngine.Debug.LogError($"WayPointMapRuntimeData ReadFromFile tempReadBuffer is null! allocSize:{leftSizeBytes}, sceneName:{SingletonMonoBehaviour<PF_AStar>.Instance.MapName}");
                return;
            }

            FileStreamNI.SeekTo(filePtrInfo.FilePtr, filePtrInfo.StartOffset + normalDataEnd, 0);
            int readSize = FileStreamNI.ReadFile(filePtrInfo.FilePtr, tempReadBuffer, leftSizeBytes);
            if (readSize != leftSizeBytes)
            {
                UnityEngine.Debug.LogError($"WayPointMapRuntimeData ReadFromFile Error! readSize:{readSize}, leftSizeBytes:{leftSizeBytes}, fileSize:{fileSize}");
                SingletonMonoBehaviour<MemoryBufferFactory>.Instance.FreeBlock(tempReadBuffer);
                return;
            }

            int* intData = (int*)tempReadBuffer.ToPointer();
            int intIndex = 0;

            //建立gridLayerKey
            int gridLayerCount = intData[intIndex++];
            // Clearing first lets the same instance reload. A repeated key keeps its first value
            // and is only logged.
            m_kGridLayerDict.Clear();
            for (int i = 0; i < gridLayerCount; i++)
            {
                int gridLayerKey = intData[intIndex++];
                int wayPointRef = intData[intIndex++];
                if (m_kGridLayerDict.ContainsKey(gridLayerKey))
                {
                    ParseGridLayerKey(gridLayerKey, out int x, out int z, out int layer);
                    UnityEngine.Debug.Log($"GridLayerDict添加重复的key:{gridLayerKey}, x:{x}, z:{z}, layer:{layer}");
                }
                else
                {
                    m_kGridLayerDict.Add(gridLayerKey, (uint)wayPointRef);
                }
            }

            //路点
            m_kWayPointNodeDict.Clear();
            int wayPointCount = intData[intIndex++];
            // Node data starts right after the count int, and each node reports its own byte
            // length in size.
            byte* wayPointData = (byte*)(intData + intIndex);
            int offset = 0;
            for (int i = 0; i < wayPointCount; i++)
            {
                int size = 0;
                // Nodes come from HObjectPool, and Release pushes them back into it.
                WayPointNodeInfo node = HObjectPool<WayPointNodeInfo>.Pop();
                node.Serialize(wayPointData + offset, ref size, false);
                offset += size;
                // File order decides between duplicates: the first node stays, and later ones are
                // logged and skipped.
                if (m_kWayPointNodeDict.ContainsKey(node.Id))
                {
                    UnityEngine.Debug.LogError($"WayPointNodeDict添加重复的key! id:{node.Id}, i:{i}, wayPointNode:{node}");
                    continue;
                }
                m_kWayPointNodeDict.Add(node.Id, node);
            }

            SingletonMonoBehaviour<MemoryBufferFactory>.Instance.FreeBlock(tempReadBuffer);
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError($"WayPointMapRuntimeData ReadFromFile Exception! e:{ex}");
            // Rethrown after logging, so the caller still sees the exception.
            throw;
        }
    }

    public int GetHeaderSize()
    {
        int length = 8;     // width(4) + height(4)
        return length;
    }
    /// <summary>
    /// Returns the int count of the grid-layer block: one count field plus a key and a reference
    /// per entry. Three entries give 7.
    /// </summary>
    public int GetIndexDataCount()
    {
        // 索引数据标记+gridLayerData数据+wayPoint数据长度标记+wayPoint数据
        return 1 + m_kGridLayerDict.Count*2;
    }
    
    /// <summary>
    /// Manual resource management: free the read buffer, clear the dictionaries
    /// and close the grid data file.
    /// </summary>
    public void Release()
    {
        // free unmanaged 4-byte read buffer
        if (m_pReadBuffer != IntPtr.Zero)
        {
            // Frees the buffer LoadNormalLayerData allocated on first use. A later lookup would
            // allocate a new one.
            SingletonMonoBehaviour<MemoryBufferFactory>.Instance.FreeBlock(m_pReadBuffer);
            m_pReadBuffer = IntPtr.Zero;
        }

        m_kGridLayerDict?.Clear();

        foreach (var pair in m_kWayPointNodeDict)
        {
            // Nodes go back to the pool before the dictionary is cleared, so references to them
            // must not be used after Release.
            HObjectPool<WayPointNodeInfo>.Push(pair.Value);
        }
        m_kWayPointNodeDict?.Clear();
        CloseGridDataFile();
    }
    
    /// <summary>
    /// 构建gridLayerKey构建方式
    /// 从后往前bit分布如下：
    /// 11位：x - 根据最大索引2048，MAX_INDEX_NUM = (int)Mathf.Pow(2,11)
    /// 11位：z - 根据最大索引2048，MAX_INDEX_NUM = (int)Mathf.Pow(2,11)
    /// 8位：layer - 根据后台设置（0-保留给路点信息，1-255表示建筑层） MAX_LAYER_NUM = (int)Mathf.Pow(2,8)
    /// </summary>
    /// <param name="x"></param>
    /// <param name="z"></param>
    /// <param name="layer"></param>
    /// <returns></returns>
    public int BuildGridLayerKey(int x, int z, int layer)
    {
        // Values at or above either limit log an error and produce key 0.
        if (x >= MAX_INDEX_NUM || z >= MAX_INDEX_NUM || layer >= MAX_LAYER_NUM)
        {
            UnityEngine.Debug.LogError($"BuildGridLayerKey params Error! x:{x}, z:{z}, MAX_INDEX_NUM:{MAX_INDEX_NUM}, layer:{layer}, MAX_LAYER_NUM:{MAX_LAYER_NUM}");
            return 0;
        }
        
        // x occupies bits 20 and up, z bits 8 to 18, and layer bits 0 to 7, leaving bit 19 at 0.
        // For example, (3, 5, 2) gives 3145728 + 1280 + 2 = 3147010.
        return (x << 20) + (z << 8) + layer;
    }

    /// <summary>
    /// 构建gridLayerKey解析方式
    /// 从后往前bit分布如下：
    /// 11位：x - 根据最大索引2048，MAX_INDEX_NUM = (int)Mathf.Pow(2,11)
    /// 11位：z - 根据最大索引2048，MAX_INDEX_NUM = (int)Mathf.Pow(2,11)
    /// 8位：layer - 根据后台设置（0-保留给路点信息，1-255表示建筑层） MAX_LAYER_NUM = (int)Mathf.Pow(2,8)
    /// </summary>
    public void ParseGridLayerKey(int gridLayerKey, out int x, out int z, out int layer)
    {
        // Reverses BuildGridLayerKey: 3147010 gives x 3, z 5, layer 2.
        x = gridLayerKey >> 20;
        z = (gridLayerKey >> 8) & ((int)Mathf.Pow(2,11) - 1);  // 0x7FF = 2047
        layer = gridLayerKey & ((int)Mathf.Pow(2,8) - 1);  // 0xFF = 255
    }

    /// <summary>
    /// 获取指定坐标和路点id
    /// </summary>
    /// <param name="x"></param>
    /// <param name="z"></param>
    /// <param name="layer"></param>
    /// <returns></returns>
    public uint GetWayPointRef(int x, int z, int layer)
    {
        // Layer 0 is never stored in m_kGridLayerDict; it is read from the file on every call.
        if (layer == 0)
            return LoadNormalLayerData(x, z);
        
        int refId = BuildGridLayerKey(x, z, layer);
        if (!m_kGridLayerDict.TryGetValue(refId, out uint wayRefId))
        {
            // A missing higher layer logs an error and returns 0, the same value that means no
            // waypoint.
            UnityEngine.Debug.LogError($"GetWayPointRef failed! x:{x}, z:{z}, layer:{layer}");
            return 0;
        }
        
        return wayRefId;
    }
    
    /// <summary>
    /// 根据坐标获取所在的格子索引
    /// </summary>
    /// <param name="x"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public int GetGridIndex(int x, int z)
    {
        // x is the outer index and z the inner one, so height 4, x 2, z 1 gives 9. This must match
        // the cell order the serializer writes.
        return (int)(x * m_uHeight + z);
    }

    /// <summary>
    /// 读取指定坐标的layer为0的数据
    /// 直接从文件中读取指定偏移位置的32bit refId，而不把整个NormalData加载到内存
    /// </summary>
    /// <returns>wayRef寻路跳点id，0-未找到数据</returns>
    public unsafe uint LoadNormalLayerData(int x, int z)
    {
        if (m_kGridDataFilePtr == null)
        {
            UnityEngine.Debug.LogError("LoadNormalLayerData m_kGridDataFilePtr is null!");
            return 0;
        }
        
        // 为了容纳refId数据量的读取缓存空间
        if (m_pReadBuffer == IntPtr.Zero)
            m_pReadBuffer = SingletonMonoBehaviour<MemoryBufferFactory>.Instance.AllocateBlock(m_iRefIdSize, MemoryTag.WayPoint);

        // 计算文件偏移： 头部(8 bytes) + 索引数据标记(4 bytes) + 坐标索引(x * height + z) * sizeof(int)
        int iOffset = GetGridIndex(x, z) * m_iRefIdSize + m_iHeaderSize + m_iNormalDataCountSize;
        // For index 9 the read position is StartOffset + 9*4 + 8 + 4, which is StartOffset + 48.
        FileStreamNI.SeekTo(m_kGridDataFilePtr.FilePtr, m_kGridDataFilePtr.StartOffset + iOffset, 0);
        int iRealReaded = FileStreamNI.ReadFile(m_kGridDataFilePtr.FilePtr, m_pReadBuffer, m_iRefIdSize);
        // A short read returns 0 rather than a partial value.
        if (iRealReaded != m_iRefIdSize)
            return 0;
        
        int iRefId = *((int*)((IntPtr)m_pReadBuffer).ToPointer());
        return (uint)iRefId;
    }
    
    /// <summary>
    /// 寻路添加配置参数：ent
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <param name="pathWidth">最远跳点区域</param>
    /// <param name="sectorDegree">路径偏移内角Cos值</param>
    /// <returns></returns>
    public List<int> FindNearestWayRefPath(int start, int end, float pathWidth = 50, float sectorDegree = 0.2f, int maxSteps = 100)
    {
        m_kPath.Clear();
        m_kVisited.Clear();
        
        // When start equals end, the method returns a one-element path without checking that the
        // node exists.
        if (start == end)
        {
            m_kPath.Add(start);
            return m_kPath;
        }
        
        // Both ends must be known nodes. Otherwise the empty path is returned and no fallback
        // runs.
        if (!m_kWayPointNodeDict.TryGetValue((uint)start, out WayPointNodeInfo startNode))
        {
            GS_Debug.LogError($"FindNearestWayRefPath: 起点路点不存在 start:{start}");
            return m_kPath;
        }
        if (!m_kWayPointNodeDict.TryGetValue((uint)end, out WayPointNodeInfo endNode))
        {
            GS_Debug.LogError($"FindNearestWayRefPath: 终点路点不存在 end:{end}");
            return m_kPath;
        }
        
        // Only the end node's position steers the walk. Each step follows one link, and the walk
        // never returns to a visited node.
        float destinationX = endNode.PosX;
        float destinationZ = endNode.PosZ;
    
        int currentNodeId = start;
        m_kPath.Add(currentNodeId);
        m_kVisited.Add(currentNodeId);
        int steps = 0;
        
        // maxSteps bounds the walk: with the default of 100, the path has at most 101 entries
        // before any fallback.
        while (currentNodeId != end && steps < maxSteps)
        {
            steps++;
            if (!m_kWayPointNodeDict.TryGetValue((uint)currentNodeId, out WayPointNodeInfo currentNode))
            {
                GS_Debug.LogError($"FindNearestWayRefPath: 当前路点不存在 current:{currentNodeId}");
                break;
            }
            
            float currentX = currentNode.PosX;
            float currentZ = currentNode.PosZ;
            float destDirX = destinationX - currentX;
            float destDirZ = destinationZ - currentZ;
            float destDirMagnitude = Mathf.Sqrt(destDirX * destDirX + destDirZ * destDirZ);
            // The current node sits on the end node's position without being the end node, so the
            // loop stops and the fallback after it runs.
            if (destDirMagnitude < 0.01f)
                break;
            float destNormX = destDirX / destDirMagnitude;
            float destNormZ = destDirZ / destDirMagnitude;
    
            m_kCandidates.Clear();
            bool directToEnd = false;
            // A direct link to end wins outright, bypassing the visited, cost and angle filters.
            foreach (WayPointLink link in currentNode.LinkDataList)
            {
                if (link.PointId == end)
                {
                    directToEnd = true;
                    m_kCandidates.Add(new WayRefCandidate
                    {
                        Id = end,
                        DistanceToTarget = 0f,
                        Distance = link.Cost,
                        CosAngle = 1.0f
                    });
                    break;
                }
            }
            
            if (!directToEnd)
            {
                foreach (WayPointLink link in currentNode.LinkDataList)
                {
                    int candidateId = link.PointId;
                    if (m_kVisited.Contains(candidateId))
                        continue;
                    
                    // This filter uses the link's stored cost, while the Distance computed below
                    // is the straight-line gap between the two positions.
                    if (link.Cost > pathWidth)
                        continue;
                    
                    if (!m_kWayPointNodeDict.TryGetValue((uint)candidateId, out WayPointNodeInfo candidateNode))
                        continue;
                    
                    float candidateX = candidateNode.PosX;
                    float candidateZ = candidateNode.PosZ;
                    float dirX = candidateX - currentX;
                    float dirZ = candidateZ - currentZ;
                    
                    float dist = Mathf.Sqrt(dirX * dirX + dirZ * dirZ);
                    if (dist < 0.01f)
                        continue;
                    
                    float normalX = dirX / dist;
                    float normalZ = dirZ / dist;
                    float cosAngleWithTarget = normalX * destNormX + normalZ * destNormZ;
                    
                    // Keeps only links inside the cone around the target direction. The default
                    // cos of 0.2 admits angles up to about 78 degrees.
                    if (cosAngleWithTarget < sectorDegree)
                        continue;
                    
                    float distanceToTarget = Mathf.Sqrt((candidateX - destinationX) * (candidateX - destinationX) + 
                                     (candidateZ - destinationZ) * (candidateZ - destinationZ));
                    
                    m_kCandidates.Add(new WayRefCandidate
                    {
                        Id = candidateId,
                        DistanceToTarget = distanceToTarget,
                        Distance = dist,
                        CosAngle = cosAngleWithTarget
                    });
                }
            }
            
            //后续认为已经没有下一个合格的点了
            if (m_kCandidates.Count == 0)
            {
                // The first relaxation halves the cos limit and multiplies the cost limit by 1.5,
                // giving 0.1 and 75 with the defaults.
                float relaxedSectorDegree = sectorDegree * 0.5f;
                float relaxedPathWith = pathWidth * 1.5f;
            
                foreach (WayPointLink link in currentNode.LinkDataList)
                {
                    int candidateId = link.PointId;
                    if (m_kVisited.Contains(candidateId))
                        continue;
                    
                    if (link.Cost > relaxedPathWith) 
                        continue;
                    
                    if (!m_kWayPointNodeDict.TryGetValue((uint)candidateId, out WayPointNodeInfo candidateNode))
                        continue;
                    
                    float candidateX = candidateNode.PosX;
                    float candidateZ = candidateNode.PosZ;
                    float dirX = candidateX - currentX;
                    float dirZ = candidateZ - currentZ;
                    
                    float dist = Mathf.Sqrt(dirX * dirX + dirZ * dirZ);
                    if (dist < 0.01f)
                        continue;
                    
                    float normalX = dirX / dist;
                    float normalZ = dirZ / dist;
                    float cosAngleWithTarget = normalX * destNormX + normalZ * destNormZ;
                    
                    if (cosAngleWithTarget < relaxedSectorDegree) 
                        continue;
                    
                    float distanceToTarget = Mathf.Sqrt((candidateX - destinationX) * (candidateX - destinationX) + 
                                     (candidateZ - destinationZ) * (candidateZ - destinationZ));
                    
                    m_kCandidates.Add(new WayRefCandidate
                    {
                        Id = candidateId,
                        DistanceToTarget = distanceToTarget,
                        Distance = dist,
                        CosAngle = cosAngleWithTarget
                    });
                }
                
                if (m_kCandidates.Count == 0)
                {
                    // The second relaxation admits links up to cos -0.5, about 120 degrees off
                    // target, and up to twice the cost limit, 100 by default.
                    relaxedSectorDegree = -0.5f;
                    relaxedPathWith = pathWidth * 2f;
            
                    foreach (WayPointLink link in currentNode.LinkDataList)
                    {
                        int candidateId = link.PointId;
                        if (m_kVisited.Contains(candidateId))
                            continue;
                        
                        if (link.Cost > relaxedPathWith) 
                            continue;
                        
                        if (!m_kWayPointNodeDict.TryGetValue((uint)candidateId, out WayPointNodeInfo candidateNode))
                            continue;
                        
                        float candidateX = candidateNode.PosX;
                        float candidateZ = candidateNode.PosZ;
                        float dirX = candidateX - currentX;
                        float dirZ = candidateZ - currentZ;
                        
                        float dist = Mathf.Sqrt(dirX * dirX + dirZ * dirZ);
                        if (dist < 0.01f)
                            continue;
                        
                        float normalX = dirX / dist;
                        float normalZ = dirZ / dist;
                        float cosAngleWithTarget = normalX * destNormX + normalZ * destNormZ;
                        
                        if (cosAngleWithTarget < relaxedSectorDegree) 
                            continue;
                        
                        float distanceToTarget = Mathf.Sqrt((candidateX - destinationX) * (candidateX - destinationX) + 
                                         (candidateZ - destinationZ) * (candidateZ - destinationZ));
                        
                        m_kCandidates.Add(new WayRefCandidate
                        {
                            Id = candidateId,
                            DistanceToTarget = distanceToTarget,
                            Distance = dist,
                            CosAngle = cosAngleWithTarget
                        });
                    }
                }
                
                if (m_kCandidates.Count == 0)
                {
                    GS_Debug.LogError($"FindNearestWayRefPath: 经过两次放宽仍无法找到候选路点 current:{currentNodeId}, end:{end}, steps:{steps}, linkCount:{currentNode.LinkDataList.Count}");
                    GS_Debug.LogError($"FindNearestWayRefPath: 提前使用Dijkstra后备方案");
                    // 尝试 Dijkstra 后备方案：基于图的最短路径（以真实距离 floatValue 为权重）
                    List<int> dijkstraFallback = Obf_bAA(start, end);
                    if (dijkstraFallback != null && dijkstraFallback.Count > 0)
                    {
                        // 使用 Dijkstra 结果作为后备
                        return dijkstraFallback;
                    }
                    
                    GS_Debug.LogError($"FindNearestWayRefPath: Dijkstra后备也失败了！返回已有部分路径，长度:{m_kPath.Count}");
                    // Otherwise the caller gets the partial path from start to the node where the
                    // walk stuck.
                    return m_kPath;
                }
            }
            
            //找出距离当前点最近的节点；若距离相差不足1则选择与目标方向最匹配的节点（取 cos 最大者）
            int nextNodeId = -1;
            // Selection depends on candidate order. Given (10, cos 0.5), (10.6, cos 0.9), (8, cos
            // 0.1), the first is picked, then the second (within 1 and better aimed), then the
            // third (more than 1 closer), so the node at 8 wins.
            float minDist = float.MaxValue;
            float maxCosX = -1.0f;
            foreach (var candidate in m_kCandidates)
            {
                // end can only be a candidate through the direct-link case, where it is the sole
                // candidate.
                if (candidate.Id == end)
                {
                    nextNodeId = candidate.Id;
                    break;
                }
                
                bool pick = false;
                if (candidate.Distance < minDist - 1.0f)
                {
                    pick = true;
                }
                else if (Mathf.Abs(candidate.Distance - minDist) < 1.0f)
                {
                    if (candidate.CosAngle > maxCosX)
                        pick = true;
                }
                
                if (pick)
                {
                    nextNodeId = candidate.Id;
                    minDist = candidate.Distance;
                    maxCosX = candidate.CosAngle;
                }
            }
            
            if (nextNodeId == -1)
            {
                GS_Debug.LogError($"FindNearestWayRefPath: 未能选出最佳路点 current:{currentNodeId}");
                break;
            }
            // Marking each step as visited keeps the walk from looping back over its own path.
            currentNodeId = nextNodeId;
            m_kPath.Add(currentNodeId);
            m_kVisited.Add(currentNodeId);
        }
        
        // Reaching the step limit, a missing node, the zero-distance stop or a failed pick all
        // lead here, and a non-empty Obf_bAA result replaces the partial path.
        if (currentNodeId != end)
        {
            GS_Debug.LogError($"FindNearestWayRefPath: 未能到达终点 current:{currentNodeId}, end:{end}, steps:{steps}, pathLength:{m_kPath.Count}");
            List<int> dijkstraFallback = Obf_bAA(start, end);
            if (dijkstraFallback != null && dijkstraFallback.Count > 0)
            {
                return dijkstraFallback;
            }
        }
        
        return m_kPath;
    }

    public void OutputWayRefPaths(int wayRef)
    {
    }

    // 用于测试：根据路点id输出路点的坐标
    public void GetWayPointPos(int pointId, out int x, out int z)
    {
        // A missing id leaves both outputs at 0, which cannot be told apart from a node at (0, 0).
        x = 0;
        z = 0;
        if (m_kWayPointNodeDict.TryGetValue((uint)pointId, out WayPointNodeInfo node))
        {
            UnityEngine.Debug.Log("way point info "+node.ToString());
            x = node.PosX;
            z = node.PosZ;
        }
    }

    /// <summary>
    /// One link that passed a step's filters. Selection compares Distance first and uses CosAngle
    /// to break near ties.
    /// </summary>
    private struct WayRefCandidate
    {
        public int Id;
        public float DistanceToTarget;
        public float Distance;
        public float CosAngle;
    }
}
