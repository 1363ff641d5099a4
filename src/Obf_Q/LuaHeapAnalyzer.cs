/*
 * Walks the Lua registry of an XLua environment breadth-first and builds an XML tree of every
 * table, function (through its upvalues), metatable and scalar value it reaches, with estimated
 * byte sizes. Analyze resets the shared state and creates the document, then ScanRegistry expands
 * the registry itself and hands its children to ProcessQueue, which drains two swapped queues one
 * depth layer at a time. Each queued object is pinned with luaL_ref until it is expanded and
 * released. Objects are identified by lua_topointer address in shared dictionaries, so a repeat
 * sighting becomes a reference or circular node instead of a second expansion. Once the walk ends,
 * ComputeTotalSize fills totals bottom-up and SortChildren orders siblings by size, largest first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;
using XLua;



namespace Obf_Q
{
  
    /// <summary>
    /// All per-run state lives in instance fields that Analyze resets, so one instance runs one
    /// analysis at a time. The public counters are meaningful only after Analyze has returned a
    /// document.
    /// </summary>
    public class LuaHeapAnalyzer
    {
        /// <summary>
        /// When true, a table value met again is expanded a second time as a full sibling node
        /// before later sightings fall back to reference nodes.
        /// </summary>
        private bool allowMultipleRef;
        
        
        /// <summary>
        /// Read by ProcessQueue before each layer and compared with a layer counter that starts at
        /// 0, while the first queued layer holds nodes of depth 1.
        /// </summary>
        public int MaxDepth {
            get {
                return maxDepth;
            }
            set {
                maxDepth = value;
            }
        }
        
        
        /// <summary>
        /// Compared against scannedObjects, which grows for each table, function, string, number,
        /// boolean and userdata node. Reference, unknown and error nodes do not count toward it.
        /// Reaching the limit throws InvalidOperationException.
        /// </summary>
        public int MaxObjects {
            get {
                return maxObjects;
            }
            set {
                maxObjects = value;
            }
        }
        
        
        public bool AllowMultipleRef {
            get {
                return allowMultipleRef;
            }
            set {
                allowMultipleRef = value;
            }
        }
        /// <summary>
        /// Optional; while it is null, Log drops every message.
        /// </summary>
        private Action<string> logCallback;
        
        
        public Action<string> LogCallback {
            get {
                return logCallback;
            }
            set {
                logCallback = value;
            }
        }
        private int objectCount;
        
        
        /// <summary>
        /// Copied from scannedObjects only after ScanRegistry returns. If the scan throws, this
        /// keeps the zero set at the start of Analyze.
        /// </summary>
        public int ObjectCount {
            get {
                return objectCount;
            }
            private set {
                objectCount = value;
            }
        }
        private long totalSize;
        
        
        public long TotalSize {
            get {
                return totalSize;
            }
            private set {
                totalSize = value;
            }
        }
        private int circularRefCount;
        
        
        public int CircularRefCount {
            get {
                return circularRefCount;
            }
            private set {
                circularRefCount = value;
            }
        }
        private int refCount;
        
        
        public int RefCount {
            get {
                return refCount;
            }
            private set {
                refCount = value;
            }
        }
        
        /// <summary>
        /// Maps an object's address to the depth at which it first got a node. Presence here is the
        /// single test for "already seen" shared by ExpandTable, ProcessTableKey and
        /// ExpandFunction, so an object reached through any path is expanded once unless
        /// AllowMultipleRef allows a second pass.
        /// </summary>
        private Dictionary<IntPtr, int> visitedDepths;
        /// <summary>
        /// First path recorded for each address, written together with visitedDepths. Because both
        /// are always written together, the indexer lookups in CreateReferenceNode and in the
        /// function-reference branches always find the key.
        /// </summary>
        private Dictionary<IntPtr, string> visitedPaths;
        /// <summary>
        /// Number of times a table has been expanded. It is set only when a table is reached as a
        /// table value or a table key, never for the registry, metatables or upvalue tables.
        /// </summary>
        private Dictionary<IntPtr, int> visitCounts;
        /// <summary>
        /// Entry count of each fully iterated table, used to put a count on reference nodes.
        /// </summary>
        private Dictionary<IntPtr, int> tableCounts;
        /// <summary>
        /// Private counters that the recursive helpers update during the walk. Analyze copies them
        /// into the public properties at the end.
        /// </summary>
        private int scannedObjects;
        private long scannedSize;
        private int circularCount;
        private int referenceCount;
        
        // 公共方法：分析并返回XmlDocument
        public XmlDocument Analyze(XLua.LuaEnv luaEnv) {
            // A null environment logs an error and returns null without touching any previous
            // results.
            if (luaEnv == null) {
                Log("❌ LuaEnv为null");
                return null;
            }
            
            // Raw lua_State pointer that every LuaDLL call below operates on.
            IntPtr luaState = luaEnv.L;
            
            // 初始化内部状态
            visitedDepths = new Dictionary<IntPtr, int>();
            // Fresh dictionaries on every call, because addresses left over from an earlier run
            // would otherwise mark live objects as already visited.
            visitedPaths = new Dictionary<IntPtr, string>();
            visitCounts = new Dictionary<IntPtr, int>();
            tableCounts = new Dictionary<IntPtr, int>();
            scannedObjects = 0;
            scannedSize = 0;
            circularCount = 0;
            referenceCount = 0;
            this.ObjectCount = 0;
            this.TotalSize = 0;
            this.CircularRefCount = 0;
            this.RefCount = 0;
            
            // 创建XML文档
            Log("开始扫描Lua Registry...");
            // The document starts with only the declaration and root element. The registry subtree
            // is attached at the very end of ScanRegistry.
            XmlDocument doc = CreateDocument();
            
            // 遍历Registry
            ScanRegistry(luaState, doc);
            
            // 同步统计数据
            this.ObjectCount = scannedObjects;
            // Reached only when ScanRegistry returns normally. A limit exception from ProcessQueue
            // propagates out of Analyze, and no document is returned.
            this.TotalSize = scannedSize;
            this.CircularRefCount = circularCount;
            this.RefCount = referenceCount;
            
            // 显示统计
            Log(string.Format("扫描完成: {0}个对象, {1}, {2}个循环引用, {3}个引用", 
                this.ObjectCount, FormatSize(this.TotalSize), this.CircularRefCount, this.RefCount));
            
            // The document may hold only the empty root when the registry could not be read as a
            // table.
            return doc;
        }
        
        // 便捷方法：分析并保存到文件
        public void AnalyzeToFile(XLua.LuaEnv luaEnv, string filePath) {
            // Exceptions from Analyze propagate unchanged. A file is written only when a document
            // came back.
            XmlDocument doc = Analyze(luaEnv);
            if (doc != null) {
                SaveDocument(doc, filePath);
                Log("✓ 已保存到: " + filePath);
            }
        }
        
        // 日志方法
        private void Log(string message) {
            if (this.LogCallback != null) {
                this.LogCallback(message);
            }
        }
        
        // 创建XML文档
        private XmlDocument CreateDocument() {
            // The root records a local-time timestamp and fixed source and version strings; none
            // of them come from the environment being scanned.
            XmlDocument doc = new XmlDocument();
            XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(declaration);
            
            XmlElement root = doc.CreateElement("FullHeapAnalysis");
            root.SetAttribute("source", "XLua Memory Analyzer");
            root.SetAttribute("timestamp", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            root.SetAttribute("luaVersion", "5.3/5.4");
            doc.AppendChild(root);
            
            return doc;
        }
        
        /// <summary>
        /// Returns 1 once the registry subtree is built and attached, or 0 when the registry slot
        /// is not a table.
        /// </summary>
        private int ScanRegistry(IntPtr luaState, XmlDocument doc) {
            // 初始化BFS队列(使用标准Queue以保持原始顺序)
            currentQueue = new Queue<QueueItem>();
            // Two queues are swapped per layer: expanding an item from currentQueue appends its
            // new children to nextQueue, which keeps each layer's depth uniform.
            nextQueue = new Queue<QueueItem>();
            
            // 获取Registry
            XLua.LuaDLL.Lua.lua_pushvalue(luaState, XLua.LuaIndexes.LUA_REGISTRYINDEX);  // Registry = LUA_REGISTRYINDEX
            
            // Stack is now [..., registry]. The early return below pops this copy so the stack
            // ends at the height it started with.
            if (!XLua.LuaDLL.Lua.lua_istable(luaState, -1)) {
                Log("    ⚠️ 无法获取Registry");
                XLua.LuaDLL.Lua.lua_pop(luaState, 1);
                return 0;
            }
            
            // 获取Registry的指针作为hash
            IntPtr registryHash = XLua.LuaDLL.Lua.lua_topointer(luaState, -1);
            
            // 创建Registry根节点
            XmlElement registryNode = doc.CreateElement("Object");
            // The registry node is built by hand rather than through CreateTableNode, so it is not
            // counted in scannedObjects.
            registryNode.SetAttribute("name", "Registry");
            registryNode.SetAttribute("type", "LuaTable");
            registryNode.SetAttribute("hash", registryHash.ToString());
            registryNode.SetAttribute("isStatic", "true");
            registryNode.SetAttribute("depth", "0");
            
            // Seeding the registry as visited makes entries that point back at it become reference
            // or circular nodes instead of re-expanding it.
            visitedDepths[registryHash] = 0;
            visitedPaths[registryHash] = "Registry";
            
            // The registry is expanded inline at depth 0 rather than queued. Its table and
            // function children therefore get depth 1 and land in nextQueue.
            ExpandTable(luaState, -1, registryNode, 0, "Registry", doc);
            // Pops the pushed copy of the registry; ExpandTable leaves the stack as it found it on
            // normal return.
            XLua.LuaDLL.Lua.lua_pop(luaState, 1);
            
            // 交换队列:将下一层队列设为当前队列
            Queue<QueueItem> swap = currentQueue;
            // After the swap, currentQueue holds the depth-1 children and nextQueue is the
            // still-empty original queue.
            currentQueue = nextQueue;
            nextQueue = swap;
            
            // 统一的BFS处理:逐层展开所有可展开节点
            ProcessQueue(luaState, doc);
            
            // 计算totalSize
            long registrySize = ComputeTotalSize(registryNode);
            // Recomputes totals for the whole subtree, overwriting any provisional totalSize
            // written during expansion, such as those on function nodes.
            registryNode.SetAttribute("totalSize", registrySize.ToString());
            registryNode.SetAttribute("totalSizeFormatted", FormatSize(registrySize));
            
            // 排序子节点
            Log("  排序子节点...");
            // Sorting must follow ComputeTotalSize, because the comparator reads the totalSize
            // attributes it writes.
            SortChildren(registryNode);
            Log("  ✓ 完成，总大小: " + FormatSize(registrySize));
            
            // Attaching last means a scan that throws leaves no partial registry subtree in the
            // document.
            doc.DocumentElement.AppendChild(registryNode);
            return 1;
        }
        
        // 统一的BFS处理:逐层展开所有可展开节点
        private void ProcessQueue(IntPtr luaState, XmlDocument doc) {
            // depth counts layers, and items in layer d have Depth d + 1. With MaxDepth 100,
            // layers 0 to 100 (nodes of depth 1 to 101) are expanded, and the loop throws only if
            // nodes of depth 102 are queued.
            int depth = 0;
            int layerCount = 0;
            
            // 逐层处理
            while (currentQueue.Count > 0) {
                layerCount++;
                
                // 检查深度限制
                if (depth > this.MaxDepth) {
                    // 清理资源并抛出异常
                    ReleaseQueuedReferences(luaState);
                    // Every pinned reference still queued is released before throwing, so no
                    // registry slots from this scan stay allocated.
                    throw new InvalidOperationException(string.Format(
                        "达到最大深度限制: {0}，扫描未完成。请增加MaxDepth参数或检查是否存在过深的嵌套结构。", 
                        this.MaxDepth));
                }
                
                // 处理当前层的所有节点
                int levelSize = currentQueue.Count;
                // levelSize is only logged. The inner loop runs until currentQueue is empty, and
                // children found meanwhile go to nextQueue, so layers never mix.
                Log(string.Format("  处理深度 {0}，对象数: {1}", depth, levelSize));
                
                while (currentQueue.Count > 0) {
                    // 检查对象数量限制
                    if (scannedObjects >= this.MaxObjects) {
                        // 清理资源并抛出异常
                        ReleaseQueuedReferences(luaState);
                        // Checked before each dequeue, so at this point no item is in flight and
                        // ReleaseQueuedReferences covers every outstanding reference.
                        throw new InvalidOperationException(string.Format(
                            "达到最大对象数量限制: {0}，扫描未完成。请增加MaxObjects参数。", 
                            this.MaxObjects));
                    }
                    
                    // The item's reference came from luaL_ref when it was queued; lua_getref
                    // pushes the pinned object back onto the stack.
                    QueueItem item = currentQueue.Dequeue();
                    
                    // Any failure while expanding one object is logged and the scan moves on, and
                    // the finally block unrefs the item either way. That includes ExpandTable's
                    // own object-limit exception; the scan then stops at the limit check above
                    // when the next item is dequeued.
                    try {
                        // 将对象推送到栈顶
                        XLua.LuaDLL.Lua.lua_getref(luaState, item.Reference);
                        
                        // 根据对象类型选择处理方法
                        if (item.IsFunction) {
                            // 函数upvalues
                            ExpandFunction(luaState, -1, item.Node, item.Depth, item.Path, doc);
                        } else {
                            // 表
                            ExpandTable(luaState, -1, item.Node, item.Depth, item.Path, doc);
                        }
                        
                        // 弹出对象
                        XLua.LuaDLL.Lua.lua_pop(luaState, 1);
                    } catch (Exception ex) {
                        // item.Name, not the full path, identifies the failed object in the log.
                        Log("    ⚠️ 展开对象失败 [" + item.Name + "]: " + ex.Message);
                    } finally {
                        // 始终释放引用
                        XLua.LuaDLL.Lua.lua_unref(luaState, item.Reference);
                    }
                }
                
                // 交换队列:将下一层队列设为当前队列
                Queue<QueueItem> swap = currentQueue;
                // The drained queue is reused as the next layer's empty collector.
                currentQueue = nextQueue;
                nextQueue = swap;
                
                depth++;
            }
        }
        
        // 展开表对象
        private void ExpandTable(IntPtr luaState, int index, XmlElement node, int depth, string path, XmlDocument doc) {
            // 获取表的绝对索引
            int tableIndex = XLua.LuaDLL.Lua.lua_absindex(luaState, index);
            
            // 遍历表的所有键值对
            IntPtr tableHash = XLua.LuaDLL.Lua.lua_topointer(luaState, tableIndex);
            // tableIndex, the absolute index computed above, stays valid while keys, values and
            // copies are pushed on top. count tallies every entry of any value type, including
            // entries whose value produces no node.
            int count = 0; // 表中元素数量
            
            // lua_next protocol: start with nil as the key. Each call pops the key and pushes the
            // next key and value, leaving [table, key, value], and returns 0 after the last entry
            // with the key popped. The lua_pop(1) at the bottom removes only the value, so the key
            // stays for the next call.
            XLua.LuaDLL.Lua.lua_pushnil(luaState);  // 初始化遍历:推送nil
            while (XLua.LuaDLL.Lua.lua_next(luaState, tableIndex) != 0) {
                // 到达这里时,栈上: [Table, Key, Value]
                count++;
                
                // 检查对象数量限制
                if (scannedObjects >= this.MaxObjects) {
                    // 清理键值
                    XLua.LuaDLL.Lua.lua_pop(luaState, 2);
                    // Both key and value are popped before throwing, leaving the table where the
                    // caller expects it.
                    throw new InvalidOperationException(string.Format(
                        "达到最大对象数量限制: {0}，扫描未完成。请增加MaxObjects参数。", 
                        this.MaxObjects));
                }
                
                // Each entry has its own try, so one failing entry becomes an [Error] field and
                // iteration continues with the next key.
                try {
                    // 获取键类型
                    XLua.LuaTypes keyType = XLua.LuaDLL.Lua.lua_type(luaState, -2);
                    string keyName = "";
                    
                    // 使用统一的ProcessTableKey方法处理table和function类型的Key
                    if (keyType == XLua.LuaTypes.LUA_TTABLE || keyType == XLua.LuaTypes.LUA_TFUNCTION) {
                        // table和function作为Key 用[KEY:0x地址]表示
                        IntPtr keyHash = XLua.LuaDLL.Lua.lua_topointer(luaState, -2);
                        // A table or function key is named by its address in hex, for example
                        // "[KEY:0x1A2B]". ProcessTableKey builds the same string, so the key node
                        // and the value's path agree.
                        keyName = string.Format("[KEY:0x{0:X}]", keyHash);
                        
                        // The key object itself becomes a child node marked dicRole="key", added
                        // before the node for its value.
                        ProcessTableKey(luaState, -2, keyHash, keyType, node, depth, path, doc);
                    } else {
                        // 其他类型获取浅层字符串
                        keyName = GetKeyName(luaState, -2);
                    }
                    
                    // 获取键类型名称
                    string keyTypeName = keyType.ToString();
                    // For example, path "Registry" and key "_G" give "Registry._G".
                    string childPath = path + "." + keyName;
                    
                    // 获取值类型
                    // 统一的值处理逻辑（table和function值）
                    XLua.LuaTypes valueType = XLua.LuaDLL.Lua.lua_type(luaState, -1);
                    if (valueType == XLua.LuaTypes.LUA_TTABLE) {
                        // 表
                        IntPtr valueHash = XLua.LuaDLL.Lua.lua_topointer(luaState, -1);
                        
                        int visitedDepth;
                        // Already seen: the table gets a second expansion only under
                        // AllowMultipleRef with a count below 2, and otherwise a reference node.
                        if (visitedDepths.TryGetValue(valueHash, out visitedDepth)) {
                            // 表已经被访问过
                            if (this.AllowMultipleRef) {
                                // AllowMultipleRef模式:允许多次扫描
                                int visitCount;
                                if (!visitCounts.TryGetValue(valueHash, out visitCount)) {
                                    // Tables first recorded as a metatable, as an upvalue or as
                                    // the registry have no count, and are treated as expanded
                                    // once.
                                    visitCount = 1;
                                }
                                
                                // Trace: the first sighting stores 1. The second finds 1, stores 2
                                // and expands again. The third finds 2 and gets a reference node
                                // carrying visitCount.
                                if (visitCount >= 2) {
                                    // 超过最大次数,创建引用节点
                                    XmlElement refNode = CreateReferenceNode(valueHash, visitedDepth, depth + 1, keyName, childPath, doc);
                                    refNode.SetAttribute("keyType", keyTypeName);
                                    refNode.SetAttribute("visitCount", visitCount.ToString());
                                    node.AppendChild(refNode);
                                } else {
                                    // 允许再次扫描(附加为同级节点而非引用)
                                    visitCounts[valueHash] = visitCount + 1;
                                    // The second expansion is a full Field with its own subtree.
                                    // visitedPaths keeps the first path, so references still point
                                    // to the original sighting.
                                    XmlElement tableNode = CreateTableNode(valueHash, keyName, depth + 1, doc);
                                    tableNode.SetAttribute("keyType", keyTypeName);
                                    node.AppendChild(tableNode);
                                    
                                    // 复制值到栈顶并入队
                                    XLua.LuaDLL.Lua.lua_pushvalue(luaState, -1);
                                    // luaL_ref pops the copy made by lua_pushvalue and stores it
                                    // in the registry, so the stack again ends with the value and
                                    // the object stays alive until ProcessQueue unrefs it.
                                    int reference = XLua.LuaDLL.Lua.luaL_ref(luaState, XLua.LuaIndexes.LUA_REGISTRYINDEX);
                                    nextQueue.Enqueue(new QueueItem {
                                        Reference = reference,
                                        Node = tableNode,
                                        Depth = depth + 1,
                                        Path = childPath,
                                        Name = keyName,
                                        IsFunction = false
                                    });
                                }
                            } else {
                                // 默认模式:创建引用节点
                                XmlElement refNode = CreateReferenceNode(valueHash, visitedDepth, depth + 1, keyName, childPath, doc);
                                refNode.SetAttribute("keyType", keyTypeName);
                                node.AppendChild(refNode);
                            }
                        } else {
                            // 第一次访问这个表
                            visitedDepths[valueHash] = depth + 1;
                            // Marked before queuing, so a later entry in this table or this layer
                            // that holds the same table gets a reference node, not a second
                            // expansion.
                            visitedPaths[valueHash] = childPath;
                            visitCounts[valueHash] = 1;
                            
                            // Counted in scannedObjects now, although its entries are read only
                            // when its layer is processed.
                            XmlElement tableNode = CreateTableNode(valueHash, keyName, depth + 1, doc);
                            tableNode.SetAttribute("keyType", keyTypeName);
                            node.AppendChild(tableNode);
                            
                            // 复制值到栈顶并入队
                            XLua.LuaDLL.Lua.lua_pushvalue(luaState, -1);
                            // Same pinning as above: luaL_ref pops the copy and the original value
                            // stays for the pop at the end of the entry.
                            int reference = XLua.LuaDLL.Lua.luaL_ref(luaState, XLua.LuaIndexes.LUA_REGISTRYINDEX);
                            nextQueue.Enqueue(new QueueItem {
                                Reference = reference,
                                Node = tableNode,
                                Depth = depth + 1,
                                Path = childPath,
                                Name = keyName,
                                IsFunction = false
                            });
                        }
                    } else if (valueType == XLua.LuaTypes.LUA_TFUNCTION) {
                        // function
                        IntPtr functionHash = XLua.LuaDLL.Lua.lua_topointer(luaState, -1);
                        
                        int visitedDepth;
                        // Functions have no AllowMultipleRef path. A repeat is a plain Field with
                        // ref="true" built here rather than by CreateReferenceNode, so it changes
                        // neither referenceCount nor circularCount.
                        if (visitedDepths.TryGetValue(functionHash, out visitedDepth)) {
                            // function已经被访问过
                            XmlElement refNode = doc.CreateElement("Field");
                            refNode.SetAttribute("name", keyName);
                            refNode.SetAttribute("type", "LuaFunction");
                            refNode.SetAttribute("keyType", keyTypeName);
                            refNode.SetAttribute("ref", "true");
                            refNode.SetAttribute("refHash", functionHash.ToString());
                            refNode.SetAttribute("refDepth", visitedDepth.ToString());
                            // The function is in visitedPaths because visitedDepths held it, and
                            // the two are written together.
                            refNode.SetAttribute("refPath", visitedPaths[functionHash]);
                            refNode.SetAttribute("totalSize", "0");
                            refNode.SetAttribute("totalSizeFormatted", "0 B");
                            node.AppendChild(refNode);
                        } else {
                            // 第一次访问这个function
                            visitedDepths[functionHash] = depth + 1;
                            // Functions get no visitCounts entry, since repeats of them are never
                            // re-expanded.
                            visitedPaths[functionHash] = childPath;
                            
                            XmlElement functionNode = CreateFunctionNode(keyName, depth + 1, doc);
                            functionNode.SetAttribute("keyType", keyTypeName);
                            node.AppendChild(functionNode);
                            
                            // 复制值到栈顶并放入下一层队列
                            XLua.LuaDLL.Lua.lua_pushvalue(luaState, -1);
                            // IsFunction makes ProcessQueue call ExpandFunction, which reads
                            // upvalues instead of table entries.
                            int reference = XLua.LuaDLL.Lua.luaL_ref(luaState, XLua.LuaIndexes.LUA_REGISTRYINDEX);
                            nextQueue.Enqueue(new QueueItem {
                                Reference = reference,
                                Node = functionNode,
                                Depth = depth + 1,
                                Path = childPath,
                                Name = keyName,
                                IsFunction = true
                            });
                        }
                    } else {
                        // 非table/function类型的值，使用CreateValueNode统一处理
                        XmlElement valueNode = CreateValueNode(luaState, -1, keyName, valueType, doc);
                        // A null result comes from thread values (and nil), which produce no node,
                        // though the entry was already counted.
                        if (valueNode != null) {
                            valueNode.SetAttribute("keyType", keyTypeName);
                            node.AppendChild(valueNode);
                        }
                    }
                    
                } catch (Exception ex) {
                    // Error fields are not counted in scannedObjects. The exception message passes
                    // through SanitizeXmlString before it becomes an attribute value.
                    XmlElement errorNode = doc.CreateElement("Field");
                    errorNode.SetAttribute("name", "[Error]");
                    errorNode.SetAttribute("type", "Error");
                    errorNode.SetAttribute("size", "0");
                    errorNode.SetAttribute("totalSize", "0");
                    errorNode.SetAttribute("totalSizeFormatted", "0 B");
                    errorNode.SetAttribute("value", SanitizeXmlString(ex.Message));
                    node.AppendChild(errorNode);
                }
                
                // 弹出value,保留key供下一次_next使用
                XLua.LuaDLL.Lua.lua_pop(luaState, 1);
            }
            
            // 计算表的浅层大小
            long shallowSize = 56 + count * 32;
            // Estimated as 56 bytes plus 32 per entry: 10 entries give 56 + 320 = 376.
            node.SetAttribute("count", count.ToString());
            node.SetAttribute("shallowSize", shallowSize.ToString());
            // scannedSize grows only here, in ExpandFunction and in CreateStringNode, so it sums
            // table, function and string estimates.
            scannedSize += shallowSize;
            // Written only after iteration, so a reference to this table created while it was
            // still being iterated, such as a self-reference, carries no count.
            tableCounts[tableHash] = count;
            
            // 检查并添加 metatable 引用（如果有）
            if (XLua.LuaDLL.Lua.lua_getmetatable(luaState, tableIndex) != 0) {
                // 表有 metatable，推送到栈顶并处理
                IntPtr metatableHash = XLua.LuaDLL.Lua.lua_topointer(luaState, -1);
                
                // 检查是否已访问
                if (!visitedDepths.ContainsKey(metatableHash)) {
                    // 首次访问的 metatable，作为子节点展开
                    visitedDepths[metatableHash] = depth + 1;
                    // The metatable is tracked like any table, at depth + 1 under a ".__metatable"
                    // suffix. Its node gets no keyType attribute.
                    visitedPaths[metatableHash] = path + ".__metatable";
                    
                    // Added after all entry nodes, so before sorting the metatable is the last
                    // child.
                    XmlElement metaNode = CreateTableNode(metatableHash, "__metatable", depth + 1, doc);
                    node.AppendChild(metaNode);
                    
                    // 复制到栈顶并添加到队列
                    XLua.LuaDLL.Lua.lua_pushvalue(luaState, -1);
                    // luaL_ref pops the copy, leaving the metatable on top for the pop below.
                    int metaReference = XLua.LuaDLL.Lua.luaL_ref(luaState, XLua.LuaIndexes.LUA_REGISTRYINDEX);
                    nextQueue.Enqueue(new QueueItem {
                        Reference = metaReference,
                        Node = metaNode,
                        Depth = depth + 1,
                        Path = path + ".__metatable",
                        Name = "__metatable",
                        IsFunction = false
                    });
                } else {
                    // metatable 已被访问，创建引用节点
                    int visitedDepth = visitedDepths[metatableHash];
                    // A metatable shared by many tables, such as a class metatable, is expanded
                    // under the first one reached and is a reference everywhere else.
                    XmlElement metaRefNode = CreateReferenceNode(metatableHash, visitedDepth, depth + 1, "__metatable", path + ".__metatable", doc);
                    node.AppendChild(metaRefNode);
                }
                
                // 弹出 metatable
                XLua.LuaDLL.Lua.lua_pop(luaState, 1);
            }
        }
        
        // 处理表Key：统一处理table和function类型的Key
        private void ProcessTableKey(IntPtr luaState, int keyIndex, IntPtr keyHash, XLua.LuaTypes keyType, XmlElement parent, int depth, string path, XmlDocument doc) {
            // 生成Key的标识符 [KEY:hash]
            string keyName = string.Format("[KEY:0x{0:X}]", keyHash);
            // keyPath matches the childPath the caller builds from the same keyName.
            string keyPath = path + "." + keyName;
            
            // Only table and function keys reach this method; the caller routes every other key
            // type to GetKeyName.
            if (keyType == XLua.LuaTypes.LUA_TTABLE) {
                int visitedDepth;
                if (visitedDepths.TryGetValue(keyHash, out visitedDepth)) {
                    int visitCount = 0;
                    // A missing count, for tables first seen as metatables, upvalues or the
                    // registry, forces a reference node here even under AllowMultipleRef. The
                    // value path instead treats a missing count as 1.
                    bool hasVisitCount = visitCounts.TryGetValue(keyHash, out visitCount);
                    
                    if (this.AllowMultipleRef && hasVisitCount && visitCount < 2) {
                        visitCounts[keyHash] = visitCount + 1;
                        XmlElement keyNode = CreateTableNode(keyHash, keyName, depth + 1, doc);
                        keyNode.SetAttribute("dicRole", "key");
                        keyNode.SetAttribute("keyType", "LUA_TTABLE");
                        parent.AppendChild(keyNode);
                        
                        // keyIndex is -2 relative to [key, value]. lua_pushvalue and luaL_ref push
                        // and pop a copy, leaving the original key untouched for lua_next.
                        XLua.LuaDLL.Lua.lua_pushvalue(luaState, keyIndex);
                        int reference = XLua.LuaDLL.Lua.luaL_ref(luaState, XLua.LuaIndexes.LUA_REGISTRYINDEX);
                        nextQueue.Enqueue(new QueueItem {
                            Reference = reference,
                            Node = keyNode,
                            Depth = depth + 1,
                            Path = keyPath,
                            Name = keyName,
                            IsFunction = false
                        });
                    } else {
                        // Reference or circular by depth, tagged as a key. visitCount is shown
                        // only when one was recorded.
                        XmlElement keyNode = CreateReferenceNode(keyHash, visitedDepth, depth + 1, keyName, keyPath, doc);
                        keyNode.SetAttribute("dicRole", "key");
                        keyNode.SetAttribute("keyType", "LUA_TTABLE");
                        if (hasVisitCount) {
                            keyNode.SetAttribute("visitCount", visitCount.ToString());
                        }
                        parent.AppendChild(keyNode);
                    }
                } else {
                    // First sighting as a key: recorded exactly as a first-seen table value would
                    // be, with count 1.
                    visitedDepths[keyHash] = depth + 1;
                    visitedPaths[keyHash] = keyPath;
                    visitCounts[keyHash] = 1;
                    
                    XmlElement keyNode = CreateTableNode(keyHash, keyName, depth + 1, doc);
                    keyNode.SetAttribute("dicRole", "key");
                    keyNode.SetAttribute("keyType", "LUA_TTABLE");
                    parent.AppendChild(keyNode);
                    
                    XLua.LuaDLL.Lua.lua_pushvalue(luaState, keyIndex);
                    int reference = XLua.LuaDLL.Lua.luaL_ref(luaState, XLua.LuaIndexes.LUA_REGISTRYINDEX);
                    nextQueue.Enqueue(new QueueItem {
                        Reference = reference,
                        Node = keyNode,
                        Depth = depth + 1,
                        Path = keyPath,
                        Name = keyName,
                        IsFunction = false
                    });
                }
            } else if (keyType == XLua.LuaTypes.LUA_TFUNCTION) {
                int visitedDepth;
                // Function keys seen before become a plain ref Field, as function values do, with
                // no reference counters updated.
                if (visitedDepths.TryGetValue(keyHash, out visitedDepth)) {
                    XmlElement keyNode = doc.CreateElement("Field");
                    keyNode.SetAttribute("name", keyName);
                    keyNode.SetAttribute("type", "LuaFunction");
                    keyNode.SetAttribute("dicRole", "key");
                    keyNode.SetAttribute("keyType", "LUA_TFUNCTION");
                    keyNode.SetAttribute("ref", "true");
                    keyNode.SetAttribute("refHash", keyHash.ToString());
                    keyNode.SetAttribute("refDepth", visitedDepth.ToString());
                    keyNode.SetAttribute("refPath", visitedPaths[keyHash]);
                    keyNode.SetAttribute("totalSize", "0");
                    keyNode.SetAttribute("totalSizeFormatted", "0 B");
                    parent.AppendChild(keyNode);
                } else {
                    visitedDepths[keyHash] = depth + 1;
                    visitedPaths[keyHash] = keyPath;
                    
                    XmlElement keyNode = CreateFunctionNode(keyName, depth + 1, doc);
                    keyNode.SetAttribute("dicRole", "key");
                    keyNode.SetAttribute("keyType", "LUA_TFUNCTION");
                    parent.AppendChild(keyNode);
                    
                    // Queued as a function so its upvalues are expanded in the next layer.
                    XLua.LuaDLL.Lua.lua_pushvalue(luaState, keyIndex);
                    int reference = XLua.LuaDLL.Lua.luaL_ref(luaState, XLua.LuaIndexes.LUA_REGISTRYINDEX);
                    nextQueue.Enqueue(new QueueItem {
                        Reference = reference,
                        Node = keyNode,
                        Depth = depth + 1,
                        Path = keyPath,
                        Name = keyName,
                        IsFunction = true
                    });
                }
            }
        }
        
        // 展开函数对象的upvalues
        private void ExpandFunction(IntPtr luaState, int index, XmlElement node, int depth, string path, XmlDocument doc) {
            // Absolute index, because each lua_getupvalue pushes a value on top.
            int functionIndex = XLua.LuaDLL.Lua.lua_absindex(luaState, index);
            
            // 遍历upvalues
            int upvalueIndex = 1;
            // Sums only the sizes of scalar upvalues. Table and function upvalues are sized later
            // by ComputeTotalSize.
            long valuesSize = 0;
            while (true) {
                // lua_getupvalue pushes the n-th upvalue and returns its name, or a null pointer
                // once n passes the last upvalue. Numbering starts at 1.
                IntPtr namePtr = XLua.LuaDLL.Lua.lua_getupvalue(luaState, functionIndex, upvalueIndex);
                if (namePtr == IntPtr.Zero) break;
                
                // For C functions Lua names every upvalue with an empty string, so only the index
                // tells them apart.
                string upvalueName = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(namePtr);
                
                try {
                    // For example, path "Registry.x", upvalue 2 named "cache" give
                    // "Registry.x.upvalue[2]:cache".
                    string upvaluePath = string.Format("{0}.upvalue[{1}]:{2}", path, upvalueIndex, upvalueName);
                    
                    XLua.LuaTypes valueType = XLua.LuaDLL.Lua.lua_type(luaState, -1);
                    
                    
                    if (valueType == XLua.LuaTypes.LUA_TTABLE) {
                        IntPtr tableHash = XLua.LuaDLL.Lua.lua_topointer(luaState, -1);
                        
                        int visitedDepth;
                        if (visitedDepths.TryGetValue(tableHash, out visitedDepth)) {
                            // Table upvalues seen before always become reference or circular
                            // nodes; AllowMultipleRef and visitCounts are not consulted here.
                            XmlElement refNode = CreateReferenceNode(tableHash, visitedDepth, depth + 1, 
                                string.Format("upvalue[{0}]:{1}", upvalueIndex, upvalueName), upvaluePath, doc);
                            node.AppendChild(refNode);
                        } else {
                            // No visitCounts entry is stored, so a later value sighting in
                            // AllowMultipleRef mode treats this table as expanded once.
                            visitedDepths[tableHash] = depth + 1;
                            visitedPaths[tableHash] = upvaluePath;
                            
                            XmlElement tableNode = CreateTableNode(tableHash,
                                string.Format("upvalue[{0}]:{1}", upvalueIndex, upvalueName), depth + 1, doc);
                            node.AppendChild(tableNode);
                            
                            // Pins a copy; luaL_ref pops it, so the upvalue stays on top for the
                            // pop at the end of the loop.
                            XLua.LuaDLL.Lua.lua_pushvalue(luaState, -1);
                            int reference = XLua.LuaDLL.Lua.luaL_ref(luaState, XLua.LuaIndexes.LUA_REGISTRYINDEX);
                            nextQueue.Enqueue(new QueueItem {
                                Reference = reference,
                                Node = tableNode,
                                Depth = depth + 1,
                                Path = upvaluePath,
                                Name = string.Format("upvalue[{0}]:{1}", upvalueIndex, upvalueName),
                                IsFunction = false
                            });
                        }
                    } else if (valueType == XLua.LuaTypes.LUA_TFUNCTION) {
                        // function upvalue
                        IntPtr functionHash = XLua.LuaDLL.Lua.lua_topointer(luaState, -1);
                        
                        int visitedDepth;
                        // Repeat function upvalues follow the same plain-ref form as repeat
                        // function values.
                        if (visitedDepths.TryGetValue(functionHash, out visitedDepth)) {
                            XmlElement refNode = doc.CreateElement("Field");
                            refNode.SetAttribute("name", string.Format("upvalue[{0}]:{1}", upvalueIndex, upvalueName));
                            refNode.SetAttribute("type", "LuaFunction");
                            refNode.SetAttribute("ref", "true");
                            refNode.SetAttribute("refHash", functionHash.ToString());
                            refNode.SetAttribute("refDepth", visitedDepth.ToString());
                            refNode.SetAttribute("refPath", visitedPaths[functionHash]);
                            refNode.SetAttribute("totalSize", "0");
                            refNode.SetAttribute("totalSizeFormatted", "0 B");
                            node.AppendChild(refNode);
                        } else {
                            visitedDepths[functionHash] = depth + 1;
                            visitedPaths[functionHash] = upvaluePath;
                            
                            // Counted in scannedObjects and queued for upvalue expansion one layer
                            // deeper.
                            XmlElement functionNode = CreateFunctionNode(string.Format("upvalue[{0}]:{1}", upvalueIndex, upvalueName), depth + 1, doc);
                            node.AppendChild(functionNode);
                            
                            XLua.LuaDLL.Lua.lua_pushvalue(luaState, -1);
                            int reference = XLua.LuaDLL.Lua.luaL_ref(luaState, XLua.LuaIndexes.LUA_REGISTRYINDEX);
                            nextQueue.Enqueue(new QueueItem {
                                Reference = reference,
                                Node = functionNode,
                                Depth = depth + 1,
                                Path = upvaluePath,
                                Name = string.Format("upvalue[{0}]:{1}", upvalueIndex, upvalueName),
                                IsFunction = true
                            });
                        }
                    } else {
                        // 其他类型的值,使用CreateValueNode统一处理
                        XmlElement valueNode = CreateValueNode(luaState, -1, string.Format("upvalue[{0}]:{1}", upvalueIndex, upvalueName), valueType, doc);
                        // Thread and nil upvalues produce no node and add nothing to valuesSize.
                        if (valueNode != null) {
                            node.AppendChild(valueNode);
                            // Scalar nodes set totalSize and size to the same value, so either one
                            // yields the size.
                            string valueSizeAttr = valueNode.GetAttribute("totalSize");
                            if (string.IsNullOrEmpty(valueSizeAttr)) {
                                valueSizeAttr = valueNode.GetAttribute("size");
                            }
                            long valueSize;
                            if (!string.IsNullOrEmpty(valueSizeAttr) && long.TryParse(valueSizeAttr, out valueSize)) {
                                valuesSize += valueSize;
                            }
                        }
                    }
                    
                } catch (Exception ex) {
                    // Names only the index because the failure may have come while building the
                    // name-based label.
                    XmlElement errorNode = doc.CreateElement("Field");
                    errorNode.SetAttribute("name", string.Format("upvalue[{0}]", upvalueIndex));
                    errorNode.SetAttribute("type", "Error");
                    errorNode.SetAttribute("size", "0");
                    errorNode.SetAttribute("totalSize", "0");
                    errorNode.SetAttribute("totalSizeFormatted", "0 B");
                    errorNode.SetAttribute("value", SanitizeXmlString("[Error: " + ex.Message + "]"));
                    node.AppendChild(errorNode);
                }
                
                // 弹出upvalue
                XLua.LuaDLL.Lua.lua_pop(luaState, 1);
                // The upvalue is popped before advancing, so each lua_getupvalue starts at the
                // same stack height.
                upvalueIndex++;
            }
            
            // The loop stops at the first missing index, so a break at index 4 means 3 upvalues.
            int upvalueCount = upvalueIndex - 1;
            // Estimated as 532 bytes plus 8 per upvalue: 3 upvalues give 532 + 24 = 556.
            long shallowSize = 532 + upvalueCount * 8;
            node.SetAttribute("shallowSize", shallowSize.ToString());
            
            // 存储upvalue的数量(用于后续搜索)
            node.SetAttribute("count", upvalueCount.ToString());
            // Provisional total of shallow size plus scalar upvalues. ComputeTotalSize later
            // replaces it with the full subtree sum.
            node.SetAttribute("totalSize", (shallowSize + valuesSize).ToString());
            node.SetAttribute("totalSizeFormatted", FormatSize(shallowSize + valuesSize));
            scannedSize += shallowSize;
        }
        
        // 创建表对象节点
        private XmlElement CreateTableNode(IntPtr hash, string name, int depth, XmlDocument doc) {
            // Every caller passes depth + 1 from a depth of at least 0, so this helper yields
            // "Field"; the registry's "Object" is built separately.
            string elementName = depth == 0 ? "Object" : "Field";
            XmlElement element = doc.CreateElement(elementName);
            element.SetAttribute("name", name);
            element.SetAttribute("type", "LuaTable");
            element.SetAttribute("hash", hash.ToString());
            element.SetAttribute("depth", depth.ToString());
            
            // Incremented for second expansions too, so a re-expanded table counts twice toward
            // MaxObjects.
            scannedObjects++;
            return element;
        }
        
        // 创建函数对象节点
        private XmlElement CreateFunctionNode(string name, int depth, XmlDocument doc) {
            // Unlike table nodes, function nodes carry no hash attribute; their identity is kept
            // only in the visited dictionaries.
            XmlElement element = doc.CreateElement("Field");
            element.SetAttribute("name", name);
            element.SetAttribute("type", "LuaFunction");
            element.SetAttribute("depth", depth.ToString());
            
            scannedObjects++;
            return element;
        }
        
        // 创建表引用节点
        private XmlElement CreateReferenceNode(IntPtr hash, int visitedDepth, int depth, string name, string path, XmlDocument doc) {
            // Callers reach this only after visitedDepths held the address, and visitedPaths is
            // always written alongside it, so this lookup finds the key.
            string refPath = visitedPaths[hash];
            
            XmlElement element = doc.CreateElement("Field");
            element.SetAttribute("name", name);
            element.SetAttribute("type", "LuaTable");
            element.SetAttribute("totalSize", "0");
            element.SetAttribute("totalSizeFormatted", "0 B");
            
            int count;
            // A count appears only once the target table has finished iterating.
            if (tableCounts.TryGetValue(hash, out count)) {
                element.SetAttribute("count", count.ToString());
            }
            
            // With breadth-first order the first sighting is never deeper than a later one. First
            // seen at depth 2 and met again at depth 3 gives a ref; met again at depth 2, from
            // another entry in the same layer, gives circular. ComputeTotalSize skips circular
            // nodes.
            if (depth > visitedDepth) {
                element.SetAttribute("ref", "true");
                element.SetAttribute("refHash", hash.ToString());
                element.SetAttribute("refDepth", visitedDepth.ToString());
                element.SetAttribute("refPath", refPath);
                referenceCount++;
            } else {
                element.SetAttribute("circular", "true");
                element.SetAttribute("refHash", hash.ToString());
                element.SetAttribute("refPath", refPath);
                circularCount++;
            }
            
            return element;
        }
        
        // 处理基本类型
        private XmlElement CreateValueNode(IntPtr luaState, int index, string name, XLua.LuaTypes type, XmlDocument doc) {
            // Dispatches scalar Lua types to their builders. Tables and functions never arrive
            // here because every caller handles them first.
            switch (type) {
                case XLua.LuaTypes.LUA_TSTRING:
                    return CreateStringNode(luaState, index, name, doc);
                case XLua.LuaTypes.LUA_TNUMBER:
                    return CreateNumberNode(luaState, index, name, doc);
                case XLua.LuaTypes.LUA_TBOOLEAN:
                    return CreateBooleanNode(luaState, index, name, doc);
                case XLua.LuaTypes.LUA_TLIGHTUSERDATA:
                case XLua.LuaTypes.LUA_TUSERDATA:
                    return CreateUserdataNode(luaState, index, name, doc);
                case XLua.LuaTypes.LUA_TNIL:
                // Returns null, and the callers then add no node.
                case XLua.LuaTypes.LUA_TTHREAD:
                    // nil和thread类型不创建节点
                    return null;
                default:
                    // Types not listed above get a zero-sized placeholder that does not count
                    // toward MaxObjects.
                    return CreateUnknownNode(name, type.ToString(), doc);
            }
        }
        
        // 清理队列中的所有Lua引用
        private void ReleaseQueuedReferences(IntPtr luaState) {
            // 清理主队列
            while (currentQueue != null && currentQueue.Count > 0) {
                // Called only from ProcessQueue before an item is dequeued, so every outstanding
                // reference is in one of these two queues.
                QueueItem item = currentQueue.Dequeue();
                XLua.LuaDLL.Lua.lua_unref(luaState, item.Reference);
            }
            
            // 清理下一层队列
            while (nextQueue != null && nextQueue.Count > 0) {
                QueueItem item = nextQueue.Dequeue();
                XLua.LuaDLL.Lua.lua_unref(luaState, item.Reference);
            }
            
            Log("    ✓ 清理BFS队列中的所有Lua引用");
        }
        
        // 处理字符串
        private XmlElement CreateStringNode(IntPtr luaState, int index, string name, XmlDocument doc) {
            // The string is read once; both the size estimate and the stored value come from this
            // copy.
            string value = XLua.LuaDLL.Lua.lua_tostring(luaState, index);
            // For example, "abc" gives 32 + 3 + 1 = 36. Length is counted in UTF-16 characters,
            // not encoded bytes.
            long size = EstimateStringSize(value);
            scannedSize += size;
            scannedObjects++;

            XmlElement element = doc.CreateElement("Field");
            element.SetAttribute("name", name);
            element.SetAttribute("type", "LuaString");
            element.SetAttribute("size", size.ToString());
            element.SetAttribute("totalSize", size.ToString());
            element.SetAttribute("totalSizeFormatted", FormatSize(size));
            
            // Values over 50 characters keep the first 50 plus "...", while size still reflects
            // the full string.
            if (value.Length <= 50) {
                element.SetAttribute("value", SanitizeXmlString(value));
            } else {
                // A cut through a surrogate pair leaves a lone surrogate, which SanitizeXmlString
                // replaces with '*'.
                element.SetAttribute("value", SanitizeXmlString(value.Substring(0, 50)) + "...");
            }
            
            return element;
        }
        
        // 处理数字
        private XmlElement CreateNumberNode(IntPtr luaState, int index, string name, XmlDocument doc) {
            // Numbers are counted as objects but add no bytes to the size estimates.
            long size = 0; // 基本类型不消耗额外空间
            scannedObjects++;
            
            XmlElement element = doc.CreateElement("Field");
            element.SetAttribute("name", name);
            element.SetAttribute("type", "LuaNumber");
            element.SetAttribute("size", size.ToString());
            element.SetAttribute("totalSize", size.ToString());
            element.SetAttribute("totalSizeFormatted", "0 B");
            
            // lua_isinteger selects the integer subtype. Floats are written with double.ToString,
            // which follows the current culture's number format.
            if (XLua.LuaDLL.Lua.lua_isinteger(luaState, index)) {
                long integerValue = XLua.LuaDLL.Lua.xlua_tointeger(luaState, index);
                element.SetAttribute("value", integerValue.ToString());
            } else {
                double numberValue = XLua.LuaDLL.Lua.lua_tonumber(luaState, index);
                element.SetAttribute("value", numberValue.ToString());
            }
            
            return element;
        }
        
        // 处理布尔值
        private XmlElement CreateBooleanNode(IntPtr luaState, int index, string name, XmlDocument doc) {
            long size = 0;
            scannedObjects++;
            
            XmlElement element = doc.CreateElement("Field");
            element.SetAttribute("name", name);
            element.SetAttribute("type", "LuaBoolean");
            element.SetAttribute("size", size.ToString());
            element.SetAttribute("totalSize", size.ToString());
            element.SetAttribute("totalSizeFormatted", "0 B");
            // Written as the .NET bool text, "True" or "False".
            element.SetAttribute("value", XLua.LuaDLL.Lua.lua_toboolean(luaState, index).ToString());
            
            return element;
        }
        
        // 处理用户数据
        private XmlElement CreateUserdataNode(IntPtr luaState, int index, string name, XmlDocument doc) {
            // Light and full userdata share this node; neither their contents nor their size is
            // inspected.
            long size = 0;
            scannedObjects++;
            
            XmlElement element = doc.CreateElement("Field");
            element.SetAttribute("name", name);
            element.SetAttribute("type", "LuaUserdata");
            element.SetAttribute("size", size.ToString());
            element.SetAttribute("totalSize", size.ToString());
            element.SetAttribute("totalSizeFormatted", "0 B");
            element.SetAttribute("value", "[Userdata]");
            
            return element;
        }
        
        // 处理未知类型
        private XmlElement CreateUnknownNode(string name, string typeName, XmlDocument doc) {
            // The type attribute holds the LuaTypes enum name passed by CreateValueNode.
            XmlElement element = doc.CreateElement("Field");
            element.SetAttribute("name", name);
            element.SetAttribute("type", typeName);
            element.SetAttribute("size", "0");
            element.SetAttribute("totalSize", "0");
            element.SetAttribute("totalSizeFormatted", "0 B");
            element.SetAttribute("value", "[Unknown]");
            
            return element;
        }
        
        // 获取Key的显示名称（用于浅层扫描）
        private string GetKeyName(IntPtr luaState, int index) {
            // Produces display names for non-table, non-function keys, which ExpandTable uses in
            // node names and paths.
            XLua.LuaTypes type = XLua.LuaDLL.Lua.lua_type(luaState, index);
            
            switch (type) {
                case XLua.LuaTypes.LUA_TSTRING:
                    string text = XLua.LuaDLL.Lua.lua_tostring(luaState, index);
                    return FormatKeyString(text);
                    
                case XLua.LuaTypes.LUA_TNUMBER:
                    if (XLua.LuaDLL.Lua.lua_isinteger(luaState, index)) {
                        long integerKey = XLua.LuaDLL.Lua.xlua_tointeger(luaState, index);
                        // Integer key 2 holding a table is shown as "_G" and integer key 1 as
                        // "MainThread", the reserved registry slots in Lua 5.2 and later. The
                        // check applies to such keys in any table, not only the registry.
                        if (integerKey == 2) {
                            // With the caller's index of -2, index + 1 is -1, the entry's value.
                            int valueIndex = index + 1;
                            if (XLua.LuaDLL.Lua.lua_istable(luaState, valueIndex)) {
                                return "_G";
                            }
                        } else if (integerKey == 1) {
                            return "MainThread";
                        }
                        // 不是保留引用，显示为普通数字
                        return string.Format("[{0}]", integerKey);
                    } else {
                        double numberKey = XLua.LuaDLL.Lua.lua_tonumber(luaState, index);
                        // Float keys render through the current culture, for example "[1.5]".
                        return string.Format("[{0}]", numberKey);
                    }
                    
                case XLua.LuaTypes.LUA_TTABLE:
                    IntPtr tableHash = XLua.LuaDLL.Lua.lua_topointer(luaState, index);
                    return string.Format("[table:0x{0:X}]", tableHash);
                    
                default:
                    // Other key types show only their type, so the keys true and false both become
                    // "[LUA_TBOOLEAN]".
                    return string.Format("[{0}]", type);
            }
        }
        
        private string FormatKeyString(string text) {
            // Null and empty strings pass through unchanged.
            if (string.IsNullOrEmpty(text)) return text;
            return SanitizeXmlString(text);
        }
        
        /// <summary>
        /// Keeps tab, LF, CR and the XML 1.0 character ranges inside the Basic Multilingual Plane,
        /// replacing every other char with '*'. Output length equals input length, and a character
        /// outside that plane, stored as two surrogate halves, becomes "**".
        /// </summary>
        private string SanitizeXmlString(string text) {
            if (string.IsNullOrEmpty(text)) return text;
            
            StringBuilder builder = new StringBuilder(text.Length);
            foreach (char ch in text) {
                if (ch == '\t' || ch == '\n' || ch == '\r' ||
                    (ch >= 0x20 && ch <= 0xD7FF) ||
                    (ch >= 0xE000 && ch <= 0xFFFD)) {
                    builder.Append(ch);
                } else {
                    builder.Append('*');
                }
            }
            return builder.ToString();
        }
        
        // 计算表对象大小
        private long EstimateTableSize(IntPtr luaState, int index) {
            // Counts entries with the same 56 + 32-per-entry estimate as ExpandTable, but stops at
            // 1000, so the result is at most 56 + 32000 = 32056. After an exception the size stays
            // at 56.
            long size = 56;
            try {
                int tableIndex = XLua.LuaDLL.Lua.lua_absindex(luaState, index);
                int count = 0;
                
                XLua.LuaDLL.Lua.lua_pushnil(luaState);
                while (XLua.LuaDLL.Lua.lua_next(luaState, tableIndex) != 0) {
                    count++;
                    XLua.LuaDLL.Lua.lua_pop(luaState, 1);
                    
                    if (count >= 1000) break;
                }
                
                size += count * 32;
            } catch { 
                // Exception ignored
            }
            return size;
        }
        
        private long EstimateStringSize(string text) {
            // Empty and null give 33, matching 32 + 0 + 1.
            if (string.IsNullOrEmpty(text)) return 33;
            return 32 + text.Length + 1;
        }
        
        // 计算totalSize
        private long ComputeTotalSize(XmlElement element) {
            // Starts from shallowSize (tables, functions) or, when that is absent or zero, from
            // size (scalars). It then adds each non-circular child's recomputed total, writing it
            // onto the child. Example: 2 entries give 120 shallow, plus a string of 36 and a
            // number of 0, for a total of 156.
            long size = 0;
            string shallowSizeAttr = element.GetAttribute("shallowSize");
            if (!string.IsNullOrEmpty(shallowSizeAttr)) {
                long.TryParse(shallowSizeAttr, out size);
            }
            
            string sizeAttr = element.GetAttribute("size");
            // A shallowSize of zero is treated like a missing one and falls back to size.
            if (size == 0 && !string.IsNullOrEmpty(sizeAttr)) {
                long.TryParse(sizeAttr, out size);
            }
            
            foreach (XmlNode childNode in element.ChildNodes) {
                XmlElement child = childNode as XmlElement;
                if (child != null) {
                    // Circular nodes are skipped and keep their preset total of 0. Ref nodes are
                    // visited but have no size attributes or children, so they add 0.
                    if (child.GetAttribute("circular") == "true") {
                        continue;
                    }
                    
                    long childSize = ComputeTotalSize(child);
                    child.SetAttribute("totalSize", childSize.ToString());
                    child.SetAttribute("totalSizeFormatted", FormatSize(childSize));
                    size += childSize;
                }
            }
            
            return size;
        }
        
        // 递归排序节点(按size降序)
        private void SortChildren(XmlElement element) {
            // Stops the recursion at leaves and at null.
            if (element == null || !element.HasChildNodes) return;
            
            List<XmlElement> children = new List<XmlElement>();
            foreach (XmlNode childNode in element.ChildNodes) {
                XmlElement child = childNode as XmlElement;
                if (child != null) {
                    children.Add(child);
                }
            }
            
            // List.Sort is not stable, so children with equal sizes may change order.
            children.Sort(CompareBySizeDescending);
            
            // Only element children are collected and moved; they are removed, then re-appended in
            // sorted order.
            foreach (XmlElement child in children) {
                element.RemoveChild(child);
            }
            foreach (XmlElement child in children) {
                element.AppendChild(child);
                // Each child is sorted after it is placed, so the whole subtree ends up ordered.
                SortChildren(child);
            }
        }
        
        // 获取totalSize
        private long GetNodeSize(XmlElement element) {
            // Falls back from totalSize to size to shallowSize, and returns 0 when none of them
            // parses.
            string sizeAttr = element.GetAttribute("totalSize");
            if (string.IsNullOrEmpty(sizeAttr)) {
                sizeAttr = element.GetAttribute("size");
            }
            if (string.IsNullOrEmpty(sizeAttr)) {
                sizeAttr = element.GetAttribute("shallowSize");
            }
            
            long size;
            if (!string.IsNullOrEmpty(sizeAttr) && long.TryParse(sizeAttr, out size)) {
                return size;
            }
            return 0;
        }
        
        // 保存XML文档
        private void SaveDocument(XmlDocument doc, string filePath) {
            // A bare file name has no directory part, and the file is then written relative to the
            // current working directory.
            string directory = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory)) {
                Directory.CreateDirectory(directory);
            }
            
            // Written straight to the file, so the declared encoding is the file's; Encoding.UTF8
            // writes a byte order mark at the start of the file.
            using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(filePath, new System.Xml.XmlWriterSettings {
                Indent = true,
                IndentChars = "  ",
                Encoding = Encoding.UTF8
            })) {
                // The using block disposes the writer, which flushes it and closes the file.
                doc.Save(xmlWriter);
            }
        }
        
        // 格式化大小显示
        private string FormatSize(long bytes) {
            // For example, 1023 gives "1023 B" and 1536 gives "1.50 KB". The decimal separator
            // follows the current culture.
            if (bytes < 1024) {
                return string.Format("{0} B", bytes);
            } else if (bytes < 1024 * 1024) {
                return string.Format("{0:F2} KB", bytes / 1024.0);
            } else if (bytes < 1024 * 1024 * 1024) {
                return string.Format("{0:F2} MB", bytes / (1024.0 * 1024.0));
            } else {
                return string.Format("{0:F2} GB", bytes / (1024.0 * 1024.0 * 1024.0));
            }
        }
        
        // 紧凑格式化大小显示(无小数点,用于文件夹命名)
        private string FormatSizeCompact(long bytes) {
            // Anything under 1 MB is shown in whole KB, so 100 bytes gives "0KB" and 3000 bytes
            // gives "3KB". Only the GB form keeps one decimal.
            if (bytes < 1024 * 1024) {
                return string.Format("{0:F0}KB", bytes / 1024.0);
            } else if (bytes < 1024 * 1024 * 1024) {
                return string.Format("{0:F0}MB", bytes / (1024.0 * 1024.0));
            } else {
                return string.Format("{0:F1}GB", bytes / (1024.0 * 1024.0 * 1024.0));
            }
        }
        
        /// <summary>
        /// Default limits used when the properties are not set.
        /// </summary>
        private int maxDepth = 100;
        private int maxObjects = 100000000;

        
        // 统一的BFS队列节点
        private class QueueItem {
            /// <summary>
            /// Each Reference that enters a queue is handed to XLua.LuaDLL.Lua.lua_unref exactly once. That
            /// happens either in ProcessQueue's finally block after expansion, or in
            /// ReleaseQueuedReferences when a limit stops the scan.
            /// </summary>
            public int Reference;
            /// <summary>
            /// Element that receives this object's children when it is dequeued.
            /// </summary>
            public XmlElement Node;
            /// <summary>
            /// Depth of Node itself; its children are created at Depth + 1.
            /// </summary>
            public int Depth;
            /// <summary>
            /// Prefix for the paths of this object's children and upvalues.
            /// </summary>
            public string Path;
            /// <summary>
            /// Shown in the log when expanding this object fails.
            /// </summary>
            public string Name;
            /// <summary>
            /// Selects ExpandFunction (upvalues) or ExpandTable (entries and metatable) in
            /// ProcessQueue.
            /// </summary>
            public bool IsFunction;
        }

        // 非递归的统一队列
        private System.Collections.Generic.Queue<QueueItem> currentQueue;
        /// <summary>
        /// Recreated by every ScanRegistry call; ReleaseQueuedReferences tolerates their being
        /// null.
        /// </summary>
        private System.Collections.Generic.Queue<QueueItem> nextQueue;

        /// <summary>
        /// Comparing right against left sorts in descending order: sizes 10 and 30 put 30 first.
        /// </summary>
        private int CompareBySizeDescending(XmlElement left, XmlElement right) {
            // 安全获取size/shallowSize,避免null字符串解析异常
            long sizeLeft = GetNodeSize(left);
            long sizeRight = GetNodeSize(right);
            return sizeRight.CompareTo(sizeLeft);
        }
    }
}
