// Stand-in for XLua's LuaBase, LuaTable and LuaFunction: C# handles on Lua values held by registry
// references; reads, writes and calls run protected, and a Lua error comes back as LuaException.
using System;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public abstract class LuaBase : IDisposable
    {
        protected int luaReference;
        protected LuaEnv luaEnv;
        bool m_Disposed;

        protected LuaBase(int reference, LuaEnv luaenv)
        {
            luaReference = reference;
            luaEnv = luaenv;
        }

        ~LuaBase()
        {
            if (!m_Disposed && !luaEnv.IsDisposed)
                luaEnv.EnqueueUnref(luaReference);
        }

        public void Dispose()
        {
            if (m_Disposed)
                return;
            m_Disposed = true;
            GC.SuppressFinalize(this);
            if (!luaEnv.IsDisposed)
                LuaAPI.lua_unref(luaEnv.L, luaReference);
        }

        public virtual void push(IntPtr L) => LuaAPI.lua_getref(L, luaReference);

        public override bool Equals(object o)
        {
            if (!(o is LuaBase other) || other.luaEnv != luaEnv)
                return false;
            IntPtr L = luaEnv.L;
            push(L);
            other.push(L);
            bool equal = LuaAPI.lua_topointer(L, -1) == LuaAPI.lua_topointer(L, -2);
            LuaAPI.lua_pop(L, 2);
            return equal;
        }

        public override int GetHashCode()
        {
            IntPtr L = luaEnv.L;
            push(L);
            int hash = LuaAPI.lua_topointer(L, -1).GetHashCode();
            LuaAPI.lua_pop(L, 1);
            return hash;
        }
    }

    public class LuaTable : LuaBase
    {
        public LuaTable(int reference, LuaEnv luaenv) : base(reference, luaenv) { }

        public TValue Get<TValue>(string key) => Get<string, TValue>(key);

        public TValue Get<TKey, TValue>(TKey key)
        {
            IntPtr L = luaEnv.L;
            int oldTop = LuaAPI.lua_gettop(L);
            LuaAPI.lua_getref(L, luaEnv.errorFuncRef);
            luaEnv.translator.PushHelper(L, ObjectTranslator.GetHelper);
            push(L);
            luaEnv.translator.PushAny(L, key);
            if (LuaAPI.lua_pcall(L, 2, 1, oldTop + 1) != 0)
                luaEnv.ThrowError(oldTop);
            var value = (TValue)luaEnv.translator.GetObject(L, -1, typeof(TValue));
            LuaAPI.lua_settop(L, oldTop);
            return value;
        }

        public void Get<TKey, TValue>(TKey key, out TValue value) => value = Get<TKey, TValue>(key);

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            IntPtr L = luaEnv.L;
            int oldTop = LuaAPI.lua_gettop(L);
            LuaAPI.lua_getref(L, luaEnv.errorFuncRef);
            luaEnv.translator.PushHelper(L, ObjectTranslator.SetHelper);
            push(L);
            luaEnv.translator.PushAny(L, key);
            luaEnv.translator.PushAny(L, value);
            if (LuaAPI.lua_pcall(L, 3, 0, oldTop + 1) != 0)
                luaEnv.ThrowError(oldTop);
            LuaAPI.lua_settop(L, oldTop);
        }

        // A dotted path ("a.b.c") read table by table from this one; default when a step is missing.
        public T GetInPath<T>(string path)
        {
            object current = this;
            foreach (string part in path.Split('.'))
            {
                if (!(current is LuaTable table))
                    return default;
                current = table.Get<object>(part);
            }
            // Only a value that is already of type T passes this test, and anything else gives
            // default, whereas XLua converts the Lua value to T through its translator.
            return current is T t ? t : default;
        }

        public int Length
        {
            get
            {
                IntPtr L = luaEnv.L;
                push(L);
                int length = (int)LuaAPI.lua_rawlen(L, -1);
                LuaAPI.lua_pop(L, 1);
                return length;
            }
        }

        public void ForEach<TKey, TValue>(Action<TKey, TValue> action)
        {
            IntPtr L = luaEnv.L;
            var pairs = new List<KeyValuePair<TKey, TValue>>();
            int oldTop = LuaAPI.lua_gettop(L);
            push(L);
            LuaAPI.lua_pushnil(L);
            while (LuaAPI.lua_next(L, -2) != 0)
            {
                // XLua tests only the key type and calls the action inside the lua_next loop,
                // whereas this stub also skips pairs whose value is not assignable to TValue and
                // runs the action only after the stack is restored.
                if (luaEnv.translator.Assignable(L, -2, typeof(TKey)) && luaEnv.translator.Assignable(L, -1, typeof(TValue)))
                    pairs.Add(new KeyValuePair<TKey, TValue>(
                        (TKey)luaEnv.translator.GetObject(L, -2, typeof(TKey)),
                        (TValue)luaEnv.translator.GetObject(L, -1, typeof(TValue))));
                LuaAPI.lua_pop(L, 1);
            }
            LuaAPI.lua_settop(L, oldTop);
            foreach (var pair in pairs)
                action(pair.Key, pair.Value);
        }

        public override string ToString() => "table :" + luaReference;
    }

    public class LuaFunction : LuaBase
    {
        public LuaFunction(int reference, LuaEnv luaenv) : base(reference, luaenv) { }

        public object[] Call(params object[] args)
        {
            IntPtr L = luaEnv.L;
            int oldTop = LuaAPI.lua_gettop(L);
            LuaAPI.lua_getref(L, luaEnv.errorFuncRef);
            push(L);
            int n = args?.Length ?? 0;
            for (int i = 0; i < n; i++)
                luaEnv.translator.PushAny(L, args[i]);
            return luaEnv.Call(oldTop, n);
        }

        public void Action<T>(T a) => Call(a);

        /// <summary>
        /// Unlike XLua, which throws InvalidOperationException when T is not a delegate type, this
        /// stub hands any T to the translator.
        /// </summary>
        public T Cast<T>()
        {
            IntPtr L = luaEnv.L;
            push(L);
            var result = (T)luaEnv.translator.GetObject(L, -1, typeof(T));
            LuaAPI.lua_pop(L, 1);
            return result;
        }

        public override string ToString() => "function :" + luaReference;
    }
}
