/*
 * Batches many short map labels into one mesh of glyph quads that share a material. Labels are
 * pooled MTextData entries in a linked list, created with CreateText and returned with
 * DestroyText. Rebuild clears the vertex data and runs BuildMesh, which first refreshes glyph
 * layout (FillSdfCharData when the SDF cache has fonts), then emits outline copies and a face quad
 * for each character, builds triangles, and notifies rebuild listeners. A font rebuild event sets
 * a flag that makes the next build refill every label, and it rebuilds at once if a build already
 * ran this frame. Init must come before use, and Release undoes its event subscription.
 */
using HUD.Font;
using UnityEngine;

public sealed class
    MapTextMesh
    : MapHudMeshBase
{
    /// <summary>
    /// SDF font cache. When it is non-null its font list drives glyph layout; when it is null the
    /// code takes the m_font branch instead.
    /// </summary>
    private MapTextFontCache m_textMesh; //字体类型

    /// <summary>
    /// Labels owned by this mesh. Callers hold the nodes from CreateText and must hand them back
    /// through DestroyText so each MTextData returns to its pool.
    /// </summary>
    private MDoublyList<MTextData> m_textList;

    /// <summary>
    /// Applied to every new label in CreateText. Init logs an error when it is null.
    /// </summary>
    private MTextConfigData m_textConfig;
    private MMeshVertexData m_meshVertexData;
    /// <summary>
    /// Set by OnFontRebuilt. It makes UpdateTextData refill every label whether or not its text
    /// changed, and UpdateTextData clears it after one full pass.
    /// </summary>
    private bool m_fontRebuilt;
    /// <summary>
    /// Frame of the last BuildMesh that found labels; -1 means never built. OnFontRebuilt compares
    /// it with Time.frameCount to decide whether to rebuild immediately.
    /// </summary>
    private int m_lastBuildFrame = -1;
    /// <summary>
    /// Multiplied with each label's own Scale in every vertex position and clamp calculation.
    /// </summary>
    private float m_globalScale = 1;
    private string m_meshName;
    /// <summary>
    /// Written through ClampEnabled. While it is false, both clamp methods return 0.
    /// </summary>
    private bool m_clampEnabled;
    /// <summary>
    /// Mean scaled face-quad width of a label's glyphs. BuildMesh resets it for each visible label,
    /// so after a build it describes the last such label: widths 10 and 14 give 12.
    /// </summary>
    private float m_averageCharWidth;
    /// <summary>
    /// Invoked at the end of every Rebuild, including one that found no labels.
    /// </summary>
    private System.Action m_onMeshRebuilt;
    private BaseFont m_font;
    private Material m_material;

    public MapViewConfig MapConfig { get; set; }

    public float AverageCharWidth
    {
        get
        {
            return m_averageCharWidth;
        }
    }

    public bool ClampEnabled
    {
        set
        {
            m_clampEnabled = value;
        }
    }

    /// <summary>
    /// Only allocates storage. Init must still supply the config that CreateText applies to new
    /// labels.
    /// </summary>
    public MapTextMesh(string kMeshName)
    {
        m_meshVertexData = new MMeshVertexData(128);
        m_textList = new MDoublyList<MTextData>();

        m_lastBuildFrame = -1;

        m_meshName = kMeshName;
    }

    public MMeshVertexData GetMeshVertexData()
    {
        return m_meshVertexData;
    }

    public Material GetMaterial()
    {
        return m_material;
    }
    
    /// <summary>
    /// Stores the font cache, material and config, then initialises the cache with the same
    /// material and config. Pair it with Release, which removes the FontRebuiltEvent subscription
    /// added here.
    /// </summary>
    public void Init(MapTextFontCache textMesh, Material material, MTextConfigData config, int index)
    {
        m_textMesh = textMesh;
        m_material = material;
        m_textConfig = config;

        // Only logs. Initialisation continues with the null config.
        if (m_textConfig == null) 
            MSingleton<MDebug>.singleton.AddErrorLogF("miniMapTextMesh load failed");

        textMesh.Init(material, config);

        HUD_DisplayMgr.FontRebuiltEvent += OnFontRebuilt;
    }

    public int GetTextWidth(string text)
    {
        return 0;
    }

    public void Release()
    {
        // The event is removed first, so a font rebuild during teardown cannot call Rebuild on
        // released data.
        HUD_DisplayMgr.FontRebuiltEvent -= OnFontRebuilt;

        if (m_textMesh != null)
        {
            m_textMesh.Release();
            m_textMesh = null;
        }

        m_meshVertexData.Release();
        m_textConfig = null;
        m_font = null;
        m_meshName = string.Empty;
        m_onMeshRebuilt = null;
    }

    /// <summary>
    /// Empties the vertex data only. The labels stay in the list, and the next Rebuild regenerates
    /// their quads.
    /// </summary>
    public void Clear()
    {
        m_meshVertexData.ClearAll();
    }

    public MDoublyList<MTextData>.ListNode CreateText()
    {
        // Pooled objects keep old state, so every field that BuildMesh reads is reset. The label
        // stays hidden until the caller sets Visible.
        MTextData textData = MActionObjectPool<MTextData>.Get();
        textData.Visible = false;
        textData.SetDataByConfig(m_textConfig);
        textData.Context = "";
        textData.Scale = 1.0f;
        textData.Position = Vector3.zero;
        return m_textList.AddTail(textData);
    }

    /// <summary>
    /// Returns the data to the pool, unlinks the node and nulls the caller's reference through ref,
    /// so a stale node cannot be reused.
    /// </summary>
    public void DestroyText(ref MDoublyList<MTextData>.ListNode node)
    {
        MActionObjectPool<MTextData>.Release(node.data);
        m_textList.Delete(node);
        node = null;
    }

    /// <summary>
    /// Refreshes glyph data only for labels whose text changed, or for every label after a font
    /// rebuild. The SDF cache path lays glyphs out itself. Without a cache, a dynamic font is asked
    /// to add the characters to its atlas.
    /// </summary>
    void UpdateTextData()
    {
        if (m_textList.Count == 0)
            return;
        for (var node = m_textList.Begin(); node != m_textList.End(); node = m_textList.Next(node))
        {
            if (!node.isValid)
                continue;
            var data = node.data;
            //字符串改变执行数据更新
            if (data.ContextIsChange || m_fontRebuilt)
            {
                // 先填充网格数据
                if (m_textMesh != null)
                {
                    if (m_textMesh._kFonts != null) // 有SDF字体
                    {
                        //更新SDF字符网格坐标
                        FillSdfCharData(data, m_textMesh);
                    }
                    else
                    {
                        // No SDF fonts are loaded yet. A length of 0 makes BuildMesh skip the
                        // label, and the change flag is not cleared on this path.
                        data.ContextLen = 0;
                    }
                }
                else if (data.Visible && !string.IsNullOrEmpty(data.Context))
                {
                    // A static atlas already holds its glyphs, so characters are requested only
                    // from a dynamic one.
                    if (!m_font.IsAtlasStatic)
                    {
                        m_font.RequestCharactersInTexture(data.Context, data.Size, data.Style);
                        data.RequestCharData(m_font);
                    }
                }
            }
        }

        // Cleared after the whole list, so each label is refilled once per font rebuild.
        m_fontRebuilt = false;
    }

    /// <summary>
    /// Lays the text out as one line from left to right, then centres it on x = 0. Existing pooled
    /// MCharData entries are overwritten, and new ones are added only when the text is longer.
    /// ContextLen counts the entries filled; entries past it are kept but ignored.
    /// </summary>
    void FillSdfCharData(MTextData data, MapTextFontCache textMesh)
    {
        // Cleared first, so empty text also counts as refreshed.
        data.SetContextChangeFalse();
        data.ContextLen = 0;
        if (string.IsNullOrEmpty(data.Context))
            return;
        var dataList = data.CharDatas;
        // Number of entries that can be overwritten before the list must grow.
        int yetFillCharCount = dataList.Count;
        int charAdvance = 0;

        var color = data.TextColor;
        var currentText = data.Context;
        for (var j = 0; j < currentText.Length; j++)
        {
            // The preceding character is passed along with each lookup, or '\0' for the first one.
            var pc = j > 0 ? currentText[j-1] : '\0';
            int fontIndex = textMesh.GetCharacterInfo(currentText[j], out var ch, data.Size, data.Style, pc);
            // A negative index is clamped to 0 so it can be stored as a byte in fontIdx.
            if (fontIndex < 0)
                fontIndex = 0;

            // Spacing goes before every glyph but the first, so an n-character label gets n-1 gaps,
            // one between each pair of characters.
            if (data.ContextLen > 0)
                charAdvance += data.CharDistance;

            if (data.ContextLen >= yetFillCharCount)
                dataList.Add(MCommonObjectPool<MCharData>.Get());
            // Stored as (minX, minY, maxX, maxY), with both x values shifted by the running pen
            // position.
            dataList[data.ContextLen].vertex.Set(ch.minX + charAdvance, ch.minY, ch.maxX + charAdvance, ch.maxY);
            dataList[data.ContextLen].uvBottomLeft = ch.uvBottomLeft;
            dataList[data.ContextLen].uvTopLeft = ch.uvTopLeft;
            dataList[data.ContextLen].uvTopRight = ch.uvTopRight;
            dataList[data.ContextLen].uvBottomRight = ch.uvBottomRight;
            // Label alpha scales glyph alpha: 0.8 × 0.5 gives 0.4.
            dataList[data.ContextLen].color = new Color(color.r, color.g, color.b, color.a * data.Alpha);
            dataList[data.ContextLen].fontIdx = (byte)fontIndex;
            
            if (HUD.Font.FontStyle.Bold == ch.style
                || HUD.Font.FontStyle.BoldAndItalic == ch.style)
            {
                // Bold advance is widened by 20% and rounded: 10 becomes 12.
                charAdvance += (int)Mathf.Round(ch.advance * 1.2f);
            }
            else
                charAdvance += (int)ch.advance;
            
            data.ContextLen++;
        }
        // Half the total advance is subtracted from both x values. With three glyphs of advance 10
        // and CharDistance 2, charAdvance is 34 and the shift is -17, so the line spans about -17
        // to 17.
        float lineWidth = charAdvance * -0.5f;
        Vector4 offset = new Vector4(lineWidth, 0f, lineWidth, 0f);
        for (int i = 0; i < data.ContextLen; i++)
        {
            dataList[i].vertex += offset;
        }
    }

    /// <summary>
    /// Reacts only to a font this mesh uses: one of the cache's fonts, or m_font when there is no
    /// cache. Otherwise the flag waits for the next Rebuild.
    /// </summary>
    void OnFontRebuilt(BaseFont newFont)
    {
        if (m_textMesh != null)
        {
            // The font list stays null until the SDF font has loaded.
            if (m_textMesh._kFonts != null)
            {
                foreach (var item in m_textMesh._kFonts)
                {
                    if (item.Equals(newFont))
                    {
                        m_fontRebuilt = true;
                        if (Time.frameCount == m_lastBuildFrame)
                            Rebuild();
                        break;
                    }
                }
            }
        }
        else if (newFont == m_font)
        {
            m_fontRebuilt = true;
            if (Time.frameCount == m_lastBuildFrame)
                Rebuild();
        }
    }
    
    /// <summary>
    /// Removing the callback first keeps it registered once, so it runs once per rebuild even if it
    /// is added twice.
    /// </summary>
    public void AddRebuildListener(System.Action callback)
    {
        m_onMeshRebuilt -= callback;
        m_onMeshRebuilt += callback;
    }
    
    public void RemoveRebuildListener(System.Action callback)
    {
        m_onMeshRebuilt -= callback;
    }

    /// <summary>
    /// With an empty list the mesh is left cleared and listeners are still notified.
    /// </summary>
    public void Rebuild()
    {
        m_meshVertexData.ClearAll();
        BuildMesh();
        m_onMeshRebuilt?.Invoke();
    }

    /// <summary>
    /// Refreshes glyph data, then for each visible label adds the outline copies of a character
    /// before its face quad. Every quad of a label gets the same Position, passed per vertex.
    /// Triangles are built once, after all quads.
    /// </summary>
    void BuildMesh()
    {
        if (m_textList.Count == 0)
            return;
        m_lastBuildFrame = Time.frameCount;
        UpdateTextData();

        for (var node = m_textList.Begin(); node != m_textList.End(); node = m_textList.Next(node))
        {
            if (!node.isValid)
                continue;
            var data = node.data;

            int num = data.ContextLength;
            // A hidden label or one without glyphs adds nothing.
            if (!data.Visible || num <= 0)
                continue;

            var position = data.Position;
            var outlineOffset = data.OutlineOffset;
            var outlineLevel = data.OutlineLevel;
            var outlineColor = data.OutlineColor;
            var textScale = data.Scale;
            var sdfCfgId = data.SDFCfgId;

            var dataList = data.CharDatas;

            // Added to every corner. Both stay 0, so glyphs keep their laid-out positions.
            var start_x = 0f;
            var start_y = 0f;
            m_averageCharWidth = 0f;

            for (var index = 0; index < num; index++)
            {
                Vector4 offsetedVertex;
                // OutlineLevel is a bit mask, and each set bit adds one outline-coloured copy.
                // With offset (1,1,1,1): Bottom shifts by (+1,+1), Bottom_Right by (-1,+1),
                // Top_left by (-1,-1), Top by (+1,-1). The offset is added before scaling, so it
                // grows with the label's scale.
                if (((int)outlineLevel & (int)ETextOutlineLevel.Bottom) != 0)
                {
                    offsetedVertex = (textScale * m_globalScale) * (dataList[index].vertex + outlineOffset);
                    offsetedVertex.x += start_x;
                    offsetedVertex.z += start_x;
                    offsetedVertex.y += start_y;
                    offsetedVertex.w += start_y;
                    m_meshVertexData.AddVertexData(offsetedVertex, ref dataList[index].uvBottomLeft,
                        ref dataList[index].uvTopLeft,
                        ref dataList[index].uvTopRight, ref dataList[index].uvBottomRight, ref position, ref outlineColor,
                        (float)dataList[index].fontIdx, (float)sdfCfgId);
                }

                if (((int)outlineLevel & (int)ETextOutlineLevel.Bottom_Right) != 0)
                {
                    offsetedVertex = (textScale * m_globalScale) * (dataList[index].vertex +
                                                             Vector4.Scale(outlineOffset, new Vector4(-1f, 1f, -1f, 1f)));
                    offsetedVertex.x += start_x;
                    offsetedVertex.z += start_x;
                    offsetedVertex.y += start_y;
                    offsetedVertex.w += start_y;
                    m_meshVertexData.AddVertexData(offsetedVertex, ref dataList[index].uvBottomLeft,
                        ref dataList[index].uvTopLeft,
                        ref dataList[index].uvTopRight, ref dataList[index].uvBottomRight, ref position, ref outlineColor,
                        (float)dataList[index].fontIdx, (float)sdfCfgId);
                }

                if (((int)outlineLevel & (int)ETextOutlineLevel.Top_left) != 0)
                {
                    offsetedVertex = (textScale * m_globalScale) * (dataList[index].vertex - outlineOffset);
                    offsetedVertex.x += start_x;
                    offsetedVertex.z += start_x;
                    offsetedVertex.y += start_y;
                    offsetedVertex.w += start_y;
                    m_meshVertexData.AddVertexData(offsetedVertex, ref dataList[index].uvBottomLeft,
                        ref dataList[index].uvTopLeft,
                        ref dataList[index].uvTopRight, ref dataList[index].uvBottomRight, ref position, ref outlineColor,
                        (float)dataList[index].fontIdx, (float)sdfCfgId);
                }

                if (((int)outlineLevel & (int)ETextOutlineLevel.Top) != 0)
                {
                    offsetedVertex = (textScale * m_globalScale) * (dataList[index].vertex -
                                                             Vector4.Scale(outlineOffset, new Vector4(-1f, 1f, -1f, 1f)));
                    offsetedVertex.x += start_x;
                    offsetedVertex.z += start_x;
                    offsetedVertex.y += start_y;
                    offsetedVertex.w += start_y;
                    m_meshVertexData.AddVertexData(offsetedVertex, ref dataList[index].uvBottomLeft,
                        ref dataList[index].uvTopLeft,
                        ref dataList[index].uvTopRight, ref dataList[index].uvBottomRight, ref position, ref outlineColor,
                        (float)dataList[index].fontIdx, (float)sdfCfgId);
                }

                // The face quad uses the glyph's own colour, and only its width counts towards the
                // average.
                offsetedVertex = (textScale * m_globalScale) * (dataList[index].vertex);
                offsetedVertex.x += start_x;
                offsetedVertex.z += start_x;
                offsetedVertex.y += start_y;
                offsetedVertex.w += start_y;
                m_averageCharWidth += (offsetedVertex.z - offsetedVertex.x);
                m_meshVertexData.AddVertexData(offsetedVertex, ref dataList[index].uvBottomLeft,
                    ref dataList[index].uvTopLeft,
                    ref dataList[index].uvTopRight, ref dataList[index].uvBottomRight, ref position,
                    ref dataList[index].color,
                    (float)dataList[index].fontIdx, (float)sdfCfgId);
            }
            // The skip above guarantees num > 0, so this division never divides by zero.
            m_averageCharWidth /= num;
        }

        m_meshVertexData.UpdateTriangles();
    }

    /// <summary>
    /// Updates one label right away, outside a build, and only when its text changed. Without SDF
    /// fonts its length drops to 0.
    /// </summary>
    public void RefreshTextData(MTextData data)
    {
        if (!data.ContextIsChange) return;
        if (m_textMesh != null)
        {
            if (m_textMesh._kFonts != null)
            {
                FillSdfCharData(data, m_textMesh);
            }
            else
            {
                data.ContextLen = 0;
            }
        }
        else
        {
            data.ContextLen = 0;
        }
    }

    /// <summary>
    /// Returns an x shift that brings the label inside ±PathfindWidth/2. The left edge of the first
    /// glyph, including its Bottom and Top_left outline copies, is checked first; only if that fits
    /// is the right edge of the last glyph checked. With realWidth 50, a left edge at -53 returns
    /// 3.001, and a right edge at 52 returns -2.001.
    /// </summary>
    public float GetHorizontalClampOffset(MTextData data, Vector3 position)
    {
        var outValue = 0f;
        if (!m_clampEnabled)
            return outValue;
        var charData = data.CharDatas;
        var charCount = data.ContextLength;
        if (charCount < 1)
            return outValue;
        var outlineOffset = data.OutlineOffset;
        var outlineLevel = data.OutlineLevel;
        var textScale = data.Scale;
        var realWidth = MapConfig.PathfindWidth / 2;
        var charfirstStart = charData[0];
        Vector4 offsetedVertex;
        // Starting at realWidth means the left edge of any glyph within the range replaces it.
        float min_x = realWidth;
        if (((int)outlineLevel & (int)ETextOutlineLevel.Bottom) != 0)
        {
            offsetedVertex = (textScale * m_globalScale) * (charfirstStart.vertex + outlineOffset);
            min_x = Mathf.Min(min_x, offsetedVertex.x);
        }

        if (((int)outlineLevel & (int)ETextOutlineLevel.Top_left) != 0)
        {
            offsetedVertex = (textScale * m_globalScale) * (charfirstStart.vertex - outlineOffset);
            min_x = Mathf.Min(min_x, offsetedVertex.x);
        }

        offsetedVertex = (textScale * m_globalScale) * (charfirstStart.vertex);
        min_x = Mathf.Min(min_x, offsetedVertex.x);
        var min = min_x + position.x;
        if (min < -realWidth)
        {
            // The extra 0.001 moves the edge just inside the bound, not onto it.
            outValue = (-realWidth - min) + 0.001f;
            return outValue;
        }

        var charLast = charData[charCount - 1];
        float max_x = -realWidth;
        if (((int)outlineLevel & (int)ETextOutlineLevel.Bottom) != 0)
        {
            offsetedVertex = (textScale * m_globalScale) * (charLast.vertex + outlineOffset);
            max_x = Mathf.Max(max_x, offsetedVertex.z);
        }

        if (((int)outlineLevel & (int)ETextOutlineLevel.Top_left) != 0)
        {
            offsetedVertex = (textScale * m_globalScale) * (charLast.vertex - outlineOffset);
            max_x = Mathf.Max(max_x, offsetedVertex.z);
        }

        offsetedVertex = (textScale * m_globalScale) * (charLast.vertex);
        max_x = Mathf.Max(max_x, offsetedVertex.z);
        var max = max_x + position.x;
        if (max > realWidth)
            outValue = (realWidth - max) - 0.001f;


        return outValue;
    }

    /// <summary>
    /// Same clamp on y against ±PathfindHeight/2, using the first glyph's unscaled minY and maxY.
    /// With realHeight 30, position.y 25 and maxY 8 the top reaches 33, so -3.001 is returned.
    /// </summary>
    public float GetVerticalClampOffset(MTextData data, Vector3 position)
    {
        var outValue = 0f;
        if (!m_clampEnabled)
            return outValue;
        var charData = data.CharDatas;
        var charCount = data.ContextLength;
        if (charCount < 1)
            return outValue;
        var realHeight = MapConfig.PathfindHeight / 2;
        var charFirst = charData[0];
        if (position.y + charFirst.vertex.y < -realHeight)
            return (-realHeight - (position.y + charFirst.vertex.y)) + 0.001f;
        if (position.y + charFirst.vertex.w > realHeight)
            return (realHeight - (position.y + charFirst.vertex.w)) - 0.001f;

        return outValue;
    }
}
