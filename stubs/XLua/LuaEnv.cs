// Stand-in for XLua's LuaEnv: one Lua 5.4 state (KeraLua's native library) with the standard
// libraries, C# loaders for require, built-in modules, the C# object bridge and protected calls.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    // A view of script bytes in native memory, as a loader hands them over.
    [StructLayout(LayoutKind.Sequential)]
    public struct LuaDataView
    {
        public IntPtr pointer;
        public int length;

        public static readonly LuaDataView Empty = default;
    }

    public class LuaException : Exception
    {
        public LuaException(string message) : base(message) { }
    }

    public class LuaEnv : IDisposable
    {
        internal const string WrapKey = "xlua_wrap_csfunction";
        internal const string ErrorMarkKey = "xlua_error_mark";
        const string Bootstrap = @"
local mark = ...
local function check(first, ...)
    if first == mark then error((...), 2) end
    return first, ...
end
local function traceback(msg) return debug.traceback(tostring(msg), 2) end
local function snapshot()
    local seen, out = {}, {}
    local function walk(v, path)
        local tv = type(v)
        if (tv ~= 'table' and tv ~= 'function' and tv ~= 'userdata' and tv ~= 'thread') or seen[v] then return end
        seen[v] = true
        out[#out + 1] = string.format('%p %s %s', v, tv, path)
        if tv == 'table' then
            for k, val in next, v do walk(val, path .. '.' .. tostring(k)) end
            local mt = debug.getmetatable(v)
            if mt then walk(mt, path .. '[metatable]') end
        elseif tv == 'function' then
            local i = 1
            while true do
                local name, uv = debug.getupvalue(v, i)
                if not name then break end
                walk(uv, path .. '^' .. name)
                i = i + 1
            end
        end
    end
    walk(debug.getregistry(), 'registry')
    return table.concat(out, '\n')
end
return function(f) return function(...) return check(f(...)) end end, traceback, snapshot
";

        public delegate LuaDataView CustomLoader(ref string filepath);

        public IntPtr L;
        public ObjectTranslator translator;
        internal int errorFuncRef;
        readonly int m_SnapshotRef;
        readonly List<CustomLoader> m_Loaders = new List<CustomLoader>();
        readonly Queue<int> m_PendingUnrefs = new Queue<int>();
        readonly LuaTable m_Global;
        IntPtr m_Snapshot;
        bool m_Disposed;

        // The state is always the native Lua VM, whatever useNativeEnv says.
        public LuaEnv(bool useNativeEnv = true, ObjectTranslator translator = null)
        {
            L = LuaAPI.luaL_newstate();
            LuaAPI.luaL_openlibs(L);
            LuaAPI.lua_createtable(L, 0, 0);
            LuaAPI.lua_pushvalue(L, -1);
            SetRegistry(ErrorMarkKey);
            byte[] boot = Encoding.UTF8.GetBytes(Bootstrap);
            if (LuaAPI.luaL_loadbuffer(L, boot, "xlua_bootstrap") != 0)
                throw new LuaException(LuaAPI.lua_tostring(L, -1));
            LuaAPI.lua_insert(L, -2);
            if (LuaAPI.lua_pcall(L, 1, 3, 0) != 0)
                throw new LuaException(LuaAPI.lua_tostring(L, -1));
            m_SnapshotRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
            errorFuncRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
            SetRegistry(WrapKey);
            LuaAPI.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, LuaIndexes.LUA_RIDX_GLOBALS);
            m_Global = new LuaTable(LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), this);
            // A translator handed over from an earlier (restarted) environment indexes objects of that
            // state only, so this state gets its own.
            this.translator = new ObjectTranslator(this);
            ObjectTranslatorPool.Instance.Add(L, this.translator);
            this.translator.OpenLibs(L);
            InstallSearcher();
        }

        public LuaTable Global => m_Global;

        void SetRegistry(string key)
        {
            LuaAPI.lua_pushstring(L, key);
            LuaAPI.lua_insert(L, -2);
            LuaAPI.lua_rawset(L, LuaIndexes.LUA_REGISTRYINDEX);
        }

        // package.searchers gets the C# loaders second, after package.preload.
        void InstallSearcher()
        {
            object[] r = DoString("return function(s) table.insert(package.searchers, 2, s) end", "xlua_searcher");
            ((LuaFunction)r[0]).Call(new LuaDLL.lua_CSFunction(SearchLoaders));
        }

        int SearchLoaders(IntPtr state)
        {
            string name = LuaAPI.lua_tostring(state, 1);
            try
            {
                foreach (CustomLoader loader in m_Loaders)
                {
                    string path = name;
                    LuaDataView view = loader(ref path);
                    if (view.pointer == IntPtr.Zero)
                        continue;
                    if (LuaAPI.luaL_loadbuffer(state, view.pointer, view.length, "@" + path) != 0)
                        return LuaAPI.luaL_error(state, "error loading module " + name + " from C# loader: " + LuaAPI.lua_tostring(state, -1));
                    LuaAPI.lua_pushstring(state, path);
                    return 2;
                }
                LuaAPI.lua_pushstring(state, "\n\tno C# loader found '" + name + "'");
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(state, "c# exception in loader: " + e.Message);
            }
        }

        public void AddLoader(CustomLoader loader) => m_Loaders.Add(loader);

        // require(name) runs the opener, which leaves the module on the stack.
        public void AddBuildin(string name, LuaDLL.lua_CSFunction initer)
        {
            // Takes any delegate and stores it in package.preload, where Lua code can read or
            // replace it; XLua throws unless initer is a static method with the
            // MonoPInvokeCallback attribute, and keeps built-ins in a table of its own that one of
            // its searchers consults.
            object[] r = DoString("return function(name, f) package.preload[name] = f end", "xlua_buildin");
            ((LuaFunction)r[0]).Call(name, initer);
        }

        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null) => DoString(Encoding.UTF8.GetBytes(chunk), chunkName, env);

        public object[] DoString(byte[] chunk, string chunkName = "chunk", LuaTable env = null)
        {
            var handle = GCHandle.Alloc(chunk, GCHandleType.Pinned);
            try { return DoString(handle.AddrOfPinnedObject(), chunk.Length, chunkName, env); }
            finally { handle.Free(); }
        }

        public object[] DoString(IntPtr chunk, int length, string chunkName, LuaTable env)
        {
            int oldTop = LuaAPI.lua_gettop(L);
            LuaAPI.lua_getref(L, errorFuncRef);
            if (LuaAPI.luaL_loadbuffer(L, chunk, length, chunkName) != 0)
                ThrowError(oldTop);
            if (env != null)
            {
                env.push(L);
                LuaAPI.lua_setupvalue(L, -2, 1);
            }
            return Call(oldTop, 0);
        }

        // Calls the function above the error handler at oldTop + 1 with nArgs arguments; the results
        // come back converted, the stack as it was.
        internal object[] Call(int oldTop, int nArgs)
        {
            if (LuaAPI.lua_pcall(L, nArgs, -1, oldTop + 1) != 0)
                ThrowError(oldTop);
            int top = LuaAPI.lua_gettop(L);
            var results = new object[top - oldTop - 1];
            for (int i = 0; i < results.Length; i++)
                results[i] = translator.GetObject(L, oldTop + 2 + i);
            LuaAPI.lua_settop(L, oldTop);
            return results;
        }

        internal void ThrowError(int oldTop)
        {
            // Always wraps the error text in a LuaException, and an error value that is neither
            // string nor number gives the fixed text; XLua rethrows an error value that is a C#
            // exception as it is, and otherwise wraps its ToString(), using "Unknown Lua Error"
            // for nil.
            string message = LuaAPI.lua_tostring(L, -1) ?? "unknown Lua error";
            LuaAPI.lua_settop(L, oldTop);
            throw new LuaException(message);
        }

        public LuaTable NewTable()
        {
            LuaAPI.lua_createtable(L, 0, 0);
            return new LuaTable(LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), this);
        }

        // Frees the references that finalizers queued, from the thread that owns the state.
        public void Tick()
        {
            lock (m_PendingUnrefs)
                while (m_PendingUnrefs.Count > 0)
                    LuaAPI.lua_unref(L, m_PendingUnrefs.Dequeue());
        }

        internal void EnqueueUnref(int reference)
        {
            lock (m_PendingUnrefs)
                m_PendingUnrefs.Enqueue(reference);
        }

        public void FullGc() => LuaAPI.lua_gc(L, 2, 0);

        public string Traceback() => LuaAPI.traceback(L, null);

        // A text listing of every table, function, userdata and thread reachable from the registry
        // (address, type, path), in native memory until the next snapshot.
        public void TakeSnapshot(IntPtr state, out IntPtr data, out IntPtr length)
        {
            int oldTop = LuaAPI.lua_gettop(state);
            LuaAPI.lua_getref(state, errorFuncRef);
            LuaAPI.lua_getref(state, m_SnapshotRef);
            if (LuaAPI.lua_pcall(state, 0, 1, oldTop + 1) != 0)
                ThrowError(oldTop);
            byte[] text = LuaAPI.lua_tobytes(state, -1);
            LuaAPI.lua_settop(state, oldTop);
            if (m_Snapshot != IntPtr.Zero)
                Marshal.FreeHGlobal(m_Snapshot);
            m_Snapshot = Marshal.AllocHGlobal(text.Length);
            Marshal.Copy(text, 0, m_Snapshot, text.Length);
            data = m_Snapshot;
            length = (IntPtr)text.Length;
        }

        public void Dispose()
        {
            if (m_Disposed)
                return;
            m_Disposed = true;
            // No check is made for delegates still bound to Lua functions; XLua's Dispose throws
            // InvalidOperationException while any such delegate is alive, since calling one after
            // lua_close would use a freed state.
            ObjectTranslatorPool.Instance.Remove(L);
            LuaAPI.lua_close(L);
            if (m_Snapshot != IntPtr.Zero)
                Marshal.FreeHGlobal(m_Snapshot);
            m_Snapshot = IntPtr.Zero;
            L = IntPtr.Zero;
        }

        internal bool IsDisposed => m_Disposed;
    }
}
