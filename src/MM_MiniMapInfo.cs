/*
 * Keeps an ordered list of minimap camera settings (pixel size, position, rotation, orthographic
 * size, aspect and projection matrix) and fills it on Awake, which ExecuteAlways makes run in the
 * editor as well. A per-scene Lua config file wins when it yields at least one camera. Otherwise
 * the serialized list is kept when it is not empty, and failing that a single default entry is
 * added. The Lua text is not executed but scanned: brace counting cuts out the MiniMapInfo table
 * and each [n] = { } block, and regular expressions read each block's fields. The public methods
 * add, replace, remove, copy or capture entries by list index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteAlways]
public class MM_MiniMapInfo : MonoBehaviour
{
    /// <summary>
    /// List position is the camera index used by GetMiniMapData, SetMiniMapData, RemoveMiniMapData
    /// and GetCameraDataFromCamera. A Lua load replaces the whole list, not single entries.
    /// </summary>
    [SerializeField]
    public List<MiniMapCameraData> m_kCameraDataArray = new List<MiniMapCameraData>();
    
    // Lua配置文件的基础路径（编辑器和运行时都使用Assets路径）
    private const string LUA_CONFIG_PATH = "Assets/Script/LuaScript/Config/Map/";
    
    /// <summary>
    /// Runs in edit mode too, so opening a scene with a matching Lua file swaps the serialized list
    /// in memory for the parsed one.
    /// </summary>
    public void Awake()
    {
        LoadCameraData();
    }
    
    /// <summary>
    /// 优先级：外部Lua文件 > Unity参数
    /// </summary>
    private void LoadCameraData()
    {
        // 优先级1: 加载外部Lua文件（如果存在）
        if (TryLoadFromLuaFile())
        {
            UnityEngine.Debug.Log("[MM_MiniMapInfo] 成功从Lua文件加载MiniMap数据");
            return;
        }
        
        // 优先级2: 使用Unity参数中已有的数据
        // 注意：如果m_kCameraDataArray已经有数据（从Unity参数传入），则保留
        if (m_kCameraDataArray != null && m_kCameraDataArray.Count > 0)
        {
            UnityEngine.Debug.Log($"[MM_MiniMapInfo] 使用Unity参数中的MiniMap数据，共{m_kCameraDataArray.Count}个相机");
            return;
        }
        
        // 优先级3: 使用默认值
        UnityEngine.Debug.Log("[MM_MiniMapInfo] 使用默认初始化逻辑");
        // Reached only when the Lua file gave nothing and the serialized list is null or empty.
        _InitCameraData();
    }
    
    /// <summary>
    /// 尝试从Lua文件加载相机参数
    /// </summary>
    private bool TryLoadFromLuaFile()
    {
        // The file name comes from the scene name, lowercased with every "_editor" removed: scene
        // "Town_Editor" reads Assets/Script/LuaScript/Config/Map/town.lua. The path is relative,
        // so it resolves against the process working directory. Any I/O exception becomes false.
        try
        {
            // 获取当前场景名
            string sceneName = SceneManager.GetActiveScene().name.ToLower().Replace("_editor", "");
            
            // 构建Lua文件路径（编辑器和运行时都直接使用Assets路径）
            string luaFilePath = LUA_CONFIG_PATH + sceneName + ".lua";
            
            // A missing file is the normal fallback route and only logs a warning.
            if (!File.Exists(luaFilePath))
            {
                UnityEngine.Debug.LogWarning($"[MM_MiniMapInfo] Lua文件不存在: {luaFilePath}");
                return false;
            }
            
            // 读取Lua文件内容
            string luaContent = File.ReadAllText(luaFilePath);
            
            // 解析Lua内容
            return ParseLuaContent(luaContent);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError($"[MM_MiniMapInfo] 读取Lua文件失败: {e.Message}");
            return false;
        }
    }
    
    /// <summary>
    /// 解析Lua内容，提取MiniMapInfo数据
    /// </summary>
    private bool ParseLuaContent(string luaContent)
    {
        // The search is for the exact text "MiniMapInfo = {", so different spacing around the
        // equals sign is not found.
        try
        {
            // 查找 MiniMapInfo = { ... }
            int miniMapInfoStart = luaContent.IndexOf("MiniMapInfo = {");
            if (miniMapInfoStart == -1)
            {
                UnityEngine.Debug.LogWarning("[MM_MiniMapInfo] Lua文件中未找到MiniMapInfo");
                return false;
            }
            
            // 找到MiniMapInfo的结束括号（正确处理嵌套的{}）
            int braceCount = 0;
            int miniMapInfoEnd = miniMapInfoStart;
            bool foundStart = false;
            
            // Counting starts at the "M", so the first brace seen is the table's own. Nested
            // camera blocks raise the count, and the loop stops when it returns to 0. Every brace
            // character counts, including ones inside Lua strings or comments. With no matching
            // close, miniMapInfoEnd stays at the start and a single character is extracted, which
            // yields no cameras.
            for (int i = miniMapInfoStart; i < luaContent.Length; i++)
            {
                char c = luaContent[i];
                if (c == '{')
                {
                    if (!foundStart)
                    {
                        foundStart = true;
                    }
                    braceCount++;
                }
                else if (c == '}')
                {
                    braceCount--;
                    if (foundStart && braceCount == 0)
                    {
                        miniMapInfoEnd = i;
                        break;
                    }
                }
            }
            
            // 提取MiniMapInfo部分
            string miniMapInfoContent = luaContent.Substring(miniMapInfoStart, miniMapInfoEnd - miniMapInfoStart + 1);
            
            // 解析每个相机数据项 [n] = { ... }
            var inspectorData = m_kCameraDataArray;
            // The inspector list is set aside and the field reset, because ParseCameraDataItems
            // appends straight into m_kCameraDataArray.
            m_kCameraDataArray = new List<MiniMapCameraData>();
            ParseCameraDataItems(miniMapInfoContent);
            
            // An empty result counts as failure: the inspector list is put back, and LoadCameraData
            // then moves on to the next priority.
            if (m_kCameraDataArray.Count > 0)
            {
                return true;
            }
            m_kCameraDataArray = inspectorData;
            return false;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError($"[MM_MiniMapInfo] 解析Lua内容失败: {e.Message}");
            return false;
        }
    }
    
    /// <summary>
    /// 解析所有相机数据项
    /// </summary>
    private void ParseCameraDataItems(string miniMapInfoContent)
    {
        // 查找所有 [n] = { ... }
        var matches = FindCameraDataItems(miniMapInfoContent);
        
        foreach (var match in matches)
        {
            // Blocks whose values fail to parse come back null and are skipped, so one bad block
            // does not drop the others.
            MiniMapCameraData cameraData = ParseSingleCameraData(match);
            if (cameraData != null)
            {
                m_kCameraDataArray.Add(cameraData);
            }
        }
    }
    
    /// <summary>
    /// 查找所有相机数据项的内容
    /// </summary>
    private List<string> FindCameraDataItems(string miniMapInfoContent)
    {
        List<string> items = new List<string>();
        
        // 简化的方法：按照括号层级找到每个 [n] = { } 块
        int searchStart = 0;
        // Any "[" begins a candidate, followed by the next "]", "=" and "{"; if any of them is
        // missing, the scan ends. After a block is taken, the search resumes past its closing
        // brace, so the [0] to [15] keys inside a camera's P table are never read as camera items.
        while (true)
        {
            // 查找下一个 [n]
            int bracketStart = miniMapInfoContent.IndexOf("[", searchStart);
            if (bracketStart == -1) break;
            
            // 找到 ] 的位置
            int bracketEnd = miniMapInfoContent.IndexOf("]", bracketStart);
            if (bracketEnd == -1) break;
            
            // 找到 = 的位置
            int equalSign = miniMapInfoContent.IndexOf("=", bracketEnd);
            if (equalSign == -1) break;
            
            // 找到 { 的位置
            int braceStart = miniMapInfoContent.IndexOf("{", equalSign);
            if (braceStart == -1) break;
            
            // 找到匹配的 }
            int braceCount = 0;
            int braceEnd = braceStart;
            for (int i = braceStart; i < miniMapInfoContent.Length; i++)
            {
                if (miniMapInfoContent[i] == '{')
                    braceCount++;
                else if (miniMapInfoContent[i] == '}')
                    braceCount--;
                    
                // The check runs after the opening brace is counted, so the count can reach 0 only
                // at the matching "}". An unbalanced block leaves braceEnd at braceStart; it is
                // not added, and the search continues just after that "{".
                if (braceCount == 0)
                {
                    braceEnd = i;
                    break;
                }
            }
            
            // 提取这个相机数据项的完整内容
            if (braceEnd > braceStart)
            {
                // Only the braced body is kept, not the [n] key, so items are listed in file
                // order: a file with [2] before [1] gives them in that order.
                string cameraDataContent = miniMapInfoContent.Substring(braceStart, braceEnd - braceStart + 1);
                items.Add(cameraDataContent);
            }
            
            searchStart = braceEnd + 1;
        }
        
        return items;
    }
    
    /// <summary>
    /// 解析单个相机数据
    /// </summary>
    private MiniMapCameraData ParseSingleCameraData(string cameraDataContent)
    {
        // Each field is searched across the whole block, so key order in the file does not matter.
        // A missing key leaves 0, Vector3.zero, Quaternion.identity or Matrix4x4.identity. Any
        // parse exception turns the whole item into null.
        try
        {
            MiniMapCameraData cameraData = new MiniMapCameraData();
            
            // 解析CamPixelWidth
            cameraData.m_iCamPixelWidth = ParseInt(cameraDataContent, "CamPixelWidth");
            
            // 解析CamPixelHeight
            cameraData.m_iCamPixelHeight = ParseInt(cameraDataContent, "CamPixelHeight");
            
            // 解析CameraPos
            Vector3 cameraPos = ParseVector3(cameraDataContent, "CameraPos");
            cameraData.m_kCameraPos = cameraPos;
            
            // 解析CameraRotation
            Quaternion cameraRotation = ParseQuaternion(cameraDataContent, "CameraRotation");
            cameraData.m_kCameraRotation = cameraRotation;
            
            // 解析CameraOrthographicSize
            cameraData.m_fOrthographicSize = ParseFloat(cameraDataContent, "CameraOrthographicSize");
            
            // 解析CameraAspect
            cameraData.m_fAspect = ParseFloat(cameraDataContent, "CameraAspect");
            
            // 解析投影矩阵 P
            Matrix4x4 projectionMatrix = ParseMatrix4x4(cameraDataContent, "P");
            cameraData.m_P = projectionMatrix;
            
            return cameraData;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError($"[MM_MiniMapInfo] 解析相机数据失败: {e.Message}");
            return null;
        }
    }
    
    /// <summary>
    /// 解析整数值
    /// </summary>
    private int ParseInt(string content, string key)
    {
        // Only unsigned digits match: "CamPixelWidth = 512" gives 512, while "-512" does not match
        // and gives 0. A number too large for int makes int.Parse throw, which drops the camera
        // item.
        string pattern = key + @"\s*=\s*(\d+)";
        Match match = Regex.Match(content, pattern);
        return match.Success ? int.Parse(match.Groups[1].Value) : 0;
    }
    
    /// <summary>
    /// 解析浮点数值
    /// </summary>
    private float ParseFloat(string content, string key)
    {
        // The class [\d.eE+-]+ takes exponents as Lua writes them (1e-05); it also accepts strings
        // like "1-2" that float.Parse rejects, which throws and drops the whole camera item.
        string pattern = key + @"\s*=\s*([\d.eE+-]+)";
        Match match = Regex.Match(content, pattern);
        return match.Success ? float.Parse(match.Groups[1].Value) : 0f;
    }
    
    /// <summary>
    /// 解析Vector3
    /// </summary>
    private Vector3 ParseVector3(string content, string key)
    {
        // Components must appear as x, y, z in that order, each comma directly after its value,
        // with no trailing comma before "}". Either "x = 1 , y" or a trailing comma fails to match
        // and gives Vector3.zero.
        string pattern = key + @"\s*=\s*\{\s*x\s*=\s*([\d.eE+-]+),\s*y\s*=\s*([\d.eE+-]+),\s*z\s*=\s*([\d.eE+-]+)\s*\}";
        Match match = Regex.Match(content, pattern);
        if (match.Success)
        {
            return new Vector3(
                float.Parse(match.Groups[1].Value),
                float.Parse(match.Groups[2].Value),
                float.Parse(match.Groups[3].Value)
            );
        }
        return Vector3.zero;
    }
    
    /// <summary>
    /// 解析Quaternion
    /// </summary>
    private Quaternion ParseQuaternion(string content, string key)
    {
        // Same layout rules as ParseVector3, plus a fourth w field. Values are used as read, not
        // normalised, and no match gives Quaternion.identity.
        string pattern = key + @"\s*=\s*\{\s*x\s*=\s*([\d.eE+-]+),\s*y\s*=\s*([\d.eE+-]+),\s*z\s*=\s*([\d.eE+-]+),\s*w\s*=\s*([\d.eE+-]+)\s*\}";
        Match match = Regex.Match(content, pattern);
        if (match.Success)
        {
            return new Quaternion(
                float.Parse(match.Groups[1].Value),
                float.Parse(match.Groups[2].Value),
                float.Parse(match.Groups[3].Value),
                float.Parse(match.Groups[4].Value)
            );
        }
        return Quaternion.identity;
    }
    
    /// <summary>
    /// 解析Matrix4x4
    /// </summary>
    private Matrix4x4 ParseMatrix4x4(string content, string key)
    {
        // The table is taken up to the first "}", which fits because matrix entries hold no nested
        // tables.
        string pattern = key + @"\s*=\s*\{([^}]+)\}";
        Match match = Regex.Match(content, pattern);
        if (match.Success)
        {
            string matrixContent = match.Groups[1].Value;
            float[] values = new float[16];
            
            // 解析每个矩阵元素 [0] = 2.5, [1] = 0.0 等
            MatchCollection elementMatches = Regex.Matches(matrixContent, @"\[\s*(\d+)\s*\]\s*=\s*(-?\d+\.?\d*(?:[eE][-+]?\d+)?)");
            if (elementMatches.Count > 0)
            {
                foreach (Match elementMatch in elementMatches)
                {
                    int index = int.Parse(elementMatch.Groups[1].Value);
                    float value = float.Parse(elementMatch.Groups[2].Value);
                    if (index >= 0 && index < 16)
                    {
                        values[index] = value;
                    }
                }
            }
            
            // The four Vector4 are columns, so index i lands at row i % 4, column i / 4: [5] goes
            // to row 1, column 1, and [14] to row 2, column 3. A matched P table with no valid
            // entries gives the zero matrix, while an absent P gives identity.
            return new Matrix4x4(
                new Vector4(values[0], values[1], values[2], values[3]),
                new Vector4(values[4], values[5], values[6], values[7]),
                new Vector4(values[8], values[9], values[10], values[11]),
                new Vector4(values[12], values[13], values[14], values[15])
            );
        }
        return Matrix4x4.identity;
    }
    
    /// <summary>
    /// 初始化摄影机数组
    /// </summary>
    private void _InitCameraData()
    {
        // Guarantees index 0 exists, so GetMiniMapData(0) returns an entry even with no Lua file
        // or inspector data.
        if (m_kCameraDataArray == null)
        {
            m_kCameraDataArray = new List<MiniMapCameraData>();
        }
        
        // 确保至少有一个
        if(m_kCameraDataArray.Count == 0)
        {
            m_kCameraDataArray.Add(new MiniMapCameraData());
        }
    }
    
    /// <summary>
    /// 添加摄影机数据
    /// </summary>
    public void InsertMiniMap(MiniMapCameraData pkData)
    {
        if (m_kCameraDataArray == null)
        {
            m_kCameraDataArray = new List<MiniMapCameraData>();
        }
        m_kCameraDataArray.Add(pkData);
    }
    
    /// <summary>
    /// 获取摄影机数据
    /// </summary>
    public MiniMapCameraData GetMiniMapData(int iIndex)
    {
        // Negative or out-of-range indices return null rather than throwing, so callers must
        // handle null.
        if (m_kCameraDataArray == null || iIndex < 0 || iIndex >= m_kCameraDataArray.Count)
        {
            return null;
        }
        return m_kCameraDataArray[iIndex];
    }
    
    /// <summary>
    /// 设置摄影机数据
    /// </summary>
    public void SetMiniMapData(int iIndex, MiniMapCameraData pkData)
    {
        // Out-of-range indices are ignored. This only replaces existing entries; InsertMiniMap or
        // GetNextCameraIndex grow the list.
        if (m_kCameraDataArray == null || iIndex < 0 || iIndex >= m_kCameraDataArray.Count)
        {
            return;
        }
        m_kCameraDataArray[iIndex] = pkData;
    }
    
    /// <summary>
    /// 获取摄影机数据数量
    /// </summary>
    public int Count => m_kCameraDataArray?.Count ?? 0;
    
    /// <summary>
    /// 复制数据
    /// </summary>
    public void CopyData(MM_MiniMapInfo pkFrom)
    {
        // A null source or a null source list leaves this list untouched.
        if (pkFrom == null || pkFrom.m_kCameraDataArray == null)
            return;
        
        // 清空现有数组
        m_kCameraDataArray = new List<MiniMapCameraData>();
        
        // 复制数据
        for (int i = 0; i < pkFrom.m_kCameraDataArray.Count; ++i)
        {
            // Entries are new objects filled by CopyFrom, so the two lists never share an entry
            // instance.
            MiniMapCameraData newData = new MiniMapCameraData();
            newData.CopyFrom(pkFrom.m_kCameraDataArray[i]);
            m_kCameraDataArray.Add(newData);
        }
    }
    
    /// <summary>
    /// 从Unity摄影机获取数据
    /// </summary>
    public void GetCameraDataFromCamera(Camera pkCamera, int iCamPixelWidth, int iCamPixelHeight, int iIndex = 0)
    {
        if (pkCamera == null)
            return;
        
        // 确保数组大小足够
        if (m_kCameraDataArray == null)
        {
            m_kCameraDataArray = new List<MiniMapCameraData>();
        }
        
        // The list is padded with default entries up to iIndex. With one entry and iIndex 3, three
        // are added, and the last one is filled from the camera.
        while (m_kCameraDataArray.Count <= iIndex)
        {
            m_kCameraDataArray.Add(new MiniMapCameraData());
        }
        
        // 设置摄影机参数
        m_kCameraDataArray[iIndex].m_iCamPixelWidth = iCamPixelWidth;
        m_kCameraDataArray[iIndex].m_iCamPixelHeight = iCamPixelHeight;
        m_kCameraDataArray[iIndex].m_kCameraPos = pkCamera.transform.position;
        m_kCameraDataArray[iIndex].m_kCameraRotation = pkCamera.transform.rotation;
        m_kCameraDataArray[iIndex].m_P = pkCamera.projectionMatrix;
        m_kCameraDataArray[iIndex].m_fOrthographicSize = pkCamera.orthographicSize;
        m_kCameraDataArray[iIndex].m_fAspect = pkCamera.aspect;
    }
    
    /// <summary>
    /// 删除指定索引的摄影机数据
    /// </summary>
    public bool RemoveMiniMapData(int iIndex)
    {
        if (m_kCameraDataArray == null || iIndex < 0 || iIndex >= m_kCameraDataArray.Count)
            return false;
        
        // Entries after iIndex shift down by one, so indices held elsewhere can point to a
        // different camera afterwards.
        m_kCameraDataArray.RemoveAt(iIndex);
        return true;
    }
    
    /// <summary>
    /// 获取下一个相机的索引
    /// </summary>
    public int GetNextCameraIndex()
    {
        if (m_kCameraDataArray == null)
        {
            m_kCameraDataArray = new List<MiniMapCameraData>();
        }
        
        // 添加新的相机数据
        MiniMapCameraData newData = new MiniMapCameraData();
        // Appends a default entry and returns its index, so each call grows the list by one.
        m_kCameraDataArray.Add(newData);
        return m_kCameraDataArray.Count - 1;
    }
}
