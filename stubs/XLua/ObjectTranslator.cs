// Stand-in for XLua's ObjectTranslator and ObjectTranslatorPool: C# values go into Lua (numbers,
// strings, tables and functions as themselves, other objects as userdata that keep their identity)
// and come back converted to the asked type. Lua reaches an object's public members, and through
// the global CS (CS.Namespace.Type) a type's static members and constructors, by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public class ObjectTranslatorPool
    {
        public static readonly ObjectTranslatorPool Instance = new ObjectTranslatorPool();
        readonly Dictionary<IntPtr, ObjectTranslator> m_Translators = new Dictionary<IntPtr, ObjectTranslator>();

        public void Add(IntPtr L, ObjectTranslator translator)
        {
            lock (m_Translators)
                m_Translators[L] = translator;
        }

        public void Remove(IntPtr L)
        {
            lock (m_Translators)
                m_Translators.Remove(L);
        }

        // The translator of a state, or of the main state of a coroutine's thread.
        public ObjectTranslator Find(IntPtr L)
        {
            lock (m_Translators)
            {
                if (m_Translators.TryGetValue(L, out ObjectTranslator t))
                    return t;
                LuaAPI.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, LuaIndexes.LUA_RIDX_MAINTHREAD);
                IntPtr main = LuaAPI.lua_tothread(L, -1);
                LuaAPI.lua_pop(L, 1);
                m_Translators.TryGetValue(main, out t);
                return t;
            }
        }
    }

    public class ObjectTranslator
    {
        const string ObjectMeta = "xlua_csobj";
        const string CacheKey = "xlua_udcache";
        internal const string GetHelper = "xlua_get";
        internal const string SetHelper = "xlua_set";
        const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        readonly LuaEnv m_Env;
        readonly List<object> m_Objects = new List<object>();
        readonly Stack<int> m_Free = new Stack<int>();
        readonly Dictionary<object, int> m_Indexes = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        Type m_BridgeType;
        MethodInfo m_ArrayGet, m_ArraySet;
        bool m_ArrayHooksLooked;

        // A type reached through CS: its static members and constructors.
        sealed class StaticType
        {
            public readonly Type Type;
            public StaticType(Type type) { Type = type; }
            public override string ToString() => Type.FullName;
        }

        readonly lua_CSFunction m_CallInstance, m_CallStatic;

        public ObjectTranslator(LuaEnv env)
        {
            m_Env = env;
            m_CallInstance = CallInstance;
            m_CallStatic = CallStatic;
        }

        internal void OpenLibs(IntPtr L)
        {
            LuaAPI.lua_createtable(L, 0, 0);
            SetField(L, "__index", new lua_CSFunction(Index));
            SetField(L, "__newindex", new lua_CSFunction(NewIndex));
            SetField(L, "__gc", new lua_CSFunction(Collect));
            SetField(L, "__tostring", new lua_CSFunction(ToLuaString));
            SetField(L, "__eq", new lua_CSFunction(Equal));
            SetField(L, "__call", new lua_CSFunction(CallObject));
            SetField(L, "__len", new lua_CSFunction(Length));
            SetRegistry(L, ObjectMeta);

            object[] setup = m_Env.DoString(@"
return function(find_type)
    local function namespace(path)
        return setmetatable({}, {__index = function(t, k)
            local full = path == '' and k or (path .. '.' .. k)
            local v = find_type(full)
            if v == nil then v = namespace(full) end
            rawset(t, k, v)
            return v
        end})
    end
    return setmetatable({}, {__mode = 'v'}), function(t, k) return t[k] end, function(t, k, v) t[k] = v end, namespace('')
end", "xlua_cs");
            object[] helpers = ((LuaFunction)setup[0]).Call(new lua_CSFunction(FindType));
            ((LuaTable)helpers[0]).push(L);
            SetRegistry(L, CacheKey);
            ((LuaFunction)helpers[1]).push(L);
            SetRegistry(L, GetHelper);
            ((LuaFunction)helpers[2]).push(L);
            SetRegistry(L, SetHelper);
            // CS is the only global this sets up; XLua also defines typeof and the xlua table
            // (with cast, private_accessible, hotfix and more), and none of these exist here.
            m_Env.Global.Set("CS", helpers[3]);
        }

        void SetField(IntPtr L, string name, lua_CSFunction f)
        {
            LuaAPI.lua_pushstring(L, name);
            LuaAPI.lua_pushstdcallcfunction(L, f);
            LuaAPI.lua_rawset(L, -3);
        }

        static void SetRegistry(IntPtr L, string key)
        {
            LuaAPI.lua_pushstring(L, key);
            LuaAPI.lua_insert(L, -2);
            LuaAPI.lua_rawset(L, LuaIndexes.LUA_REGISTRYINDEX);
        }

        internal void PushHelper(IntPtr L, string key) => LuaAPI.xlua_rawgetfield(L, LuaIndexes.LUA_REGISTRYINDEX, key);

        // ---- C# to Lua ----

        public void Push(IntPtr L, object o) => PushAny(L, o);

        public void PushAny(IntPtr L, object o)
        {
            switch (o)
            {
                case null: LuaAPI.lua_pushnil(L); return;
                case bool b: LuaAPI.lua_pushboolean(L, b); return;
                case string s: LuaAPI.lua_pushstring(L, s); return;
                case byte[] bytes: LuaAPI.lua_pushstring(L, bytes); return;
                case double d: LuaAPI.lua_pushnumber(L, d); return;
                case float f: LuaAPI.lua_pushnumber(L, f); return;
                case decimal m: LuaAPI.lua_pushnumber(L, (double)m); return;
                // Enums reach Lua as plain integers, so CS enum fields read as numbers too; XLua
                // pushes them as userdata of the enum type, whose methods and __tostring Lua code
                // can use.
                case Enum e: LuaAPI.lua_pushinteger(L, Convert.ToInt64(e)); return;
                case ulong u: LuaAPI.lua_pushuint64(L, u); return;
                case IntPtr p: LuaAPI.lua_pushlightuserdata(L, p); return;
                case LuaBase lb: lb.push(L); return;
                case lua_CSFunction fn: LuaAPI.lua_pushstdcallcfunction(L, fn); return;
                case Delegate d when d.Target is DelegateBridgeBase bridge && bridge.Env == m_Env: bridge.push(L); return;
            }
            if (o is IConvertible && o.GetType().IsPrimitive)
            {
                LuaAPI.lua_pushinteger(L, Convert.ToInt64(o));
                return;
            }
            PushObject(L, o);
        }

        void PushObject(IntPtr L, object o)
        {
            LuaAPI.xlua_rawgetfield(L, LuaIndexes.LUA_REGISTRYINDEX, CacheKey);
            if (m_Indexes.TryGetValue(o, out int index) && LuaAPI.lua_rawgeti(L, -1, index) == LuaTypes.LUA_TUSERDATA)
            {
                LuaAPI.lua_insert(L, -2);
                LuaAPI.lua_pop(L, 1);
                return;
            }
            if (m_Indexes.TryGetValue(o, out index))
                LuaAPI.lua_pop(L, 1);
            else
                index = AddObject(o);
            IntPtr ud = LuaAPI.lua_newuserdatauv(L, (UIntPtr)4, 0);
            Marshal.WriteInt32(ud, index);
            LuaAPI.xlua_rawgetfield(L, LuaIndexes.LUA_REGISTRYINDEX, ObjectMeta);
            LuaAPI.lua_setmetatable(L, -2);
            LuaAPI.lua_pushvalue(L, -1);
            LuaAPI.lua_rawseti(L, -3, index);
            LuaAPI.lua_insert(L, -2);
            LuaAPI.lua_pop(L, 1);
        }

        int AddObject(object o)
        {
            int index;
            if (m_Free.Count > 0)
            {
                index = m_Free.Pop();
                m_Objects[index] = o;
            }
            else
            {
                index = m_Objects.Count;
                m_Objects.Add(o);
            }
            m_Indexes[o] = index;
            return index;
        }

        // ---- Lua to C# ----

        object ObjectAt(IntPtr L, int index)
        {
            if (LuaAPI.lua_type(L, index) != LuaTypes.LUA_TUSERDATA || LuaAPI.lua_getmetatable(L, index) == 0)
                return null;
            LuaAPI.xlua_rawgetfield(L, LuaIndexes.LUA_REGISTRYINDEX, ObjectMeta);
            bool ours = LuaAPI.lua_topointer(L, -1) == LuaAPI.lua_topointer(L, -2);
            LuaAPI.lua_pop(L, 2);
            if (!ours)
                return null;
            int i = Marshal.ReadInt32(LuaAPI.lua_touserdata(L, index));
            return i < m_Objects.Count ? m_Objects[i] : null;
        }

        // The value at index as the C# value it stands for: numbers as int (or long) and double.
        public object GetObject(IntPtr L, int index)
        {
            switch (LuaAPI.lua_type(L, index))
            {
                case LuaTypes.LUA_TNIL:
                case LuaTypes.LUA_TNONE:
                    return null;
                case LuaTypes.LUA_TBOOLEAN:
                    return LuaAPI.lua_toboolean(L, index);
                case LuaTypes.LUA_TNUMBER:
                    if (LuaAPI.lua_isinteger(L, index))
                    {
                        long l = LuaAPI.lua_toint64(L, index);
                        return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
                    }
                    return LuaAPI.lua_tonumber(L, index);
                case LuaTypes.LUA_TSTRING:
                    return LuaAPI.lua_tostring(L, index);
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    return LuaAPI.lua_touserdata(L, index);
                case LuaTypes.LUA_TTABLE:
                    LuaAPI.lua_pushvalue(L, index);
                    return new LuaTable(LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), m_Env);
                case LuaTypes.LUA_TFUNCTION:
                    LuaAPI.lua_pushvalue(L, index);
                    return new LuaFunction(LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), m_Env);
                case LuaTypes.LUA_TUSERDATA:
                    object o = ObjectAt(L, index);
                    return o is StaticType st ? st.Type : o;
                default:
                    return null;
            }
        }

        public void Get<T>(IntPtr L, int index, out T v) => v = (T)GetObject(L, index, typeof(T));

        public object GetObject(IntPtr L, int index, Type type)
        {
            if (type == typeof(object))
                return GetObject(L, index);
            LuaTypes luaType = LuaAPI.lua_type(L, index);
            if (luaType == LuaTypes.LUA_TNIL || luaType == LuaTypes.LUA_TNONE)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (luaType == LuaTypes.LUA_TNUMBER && (target.IsPrimitive || target.IsEnum || target == typeof(decimal)))
            {
                if (target.IsEnum)
                    return Enum.ToObject(target, LuaAPI.lua_toint64(L, index));
                if (target == typeof(double) || target == typeof(float) || target == typeof(decimal))
                    return Convert.ChangeType(LuaAPI.lua_tonumber(L, index), target);
                return LuaAPI.lua_isinteger(L, index)
                    ? Convert.ChangeType(LuaAPI.lua_toint64(L, index), target)
                    : Convert.ChangeType(Math.Truncate(LuaAPI.lua_tonumber(L, index)), target);
            }
            if (luaType == LuaTypes.LUA_TSTRING && target == typeof(byte[]))
                return LuaAPI.lua_tobytes(L, index);
            if (luaType == LuaTypes.LUA_TFUNCTION && typeof(Delegate).IsAssignableFrom(target))
                return CreateDelegate(L, index, target);
            if (luaType == LuaTypes.LUA_TTABLE && target.IsArray)
                return TableToArray(L, index, target.GetElementType());
            object value = GetObject(L, index);
            if (value == null || target.IsInstanceOfType(value))
                return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                return Convert.ChangeType(value, target);
            throw new InvalidCastException("can't convert Lua " + luaType + " to " + type);
        }

        Array TableToArray(IntPtr L, int index, Type elementType)
        {
            index = LuaAPI.lua_absindex(L, index);
            int n = (int)LuaAPI.lua_rawlen(L, index);
            Array array = Array.CreateInstance(elementType, n);
            for (int i = 0; i < n; i++)
            {
                LuaAPI.lua_rawgeti(L, index, i + 1);
                array.SetValue(GetObject(L, -1, elementType), i);
                LuaAPI.lua_pop(L, 1);
            }
            return array;
        }

        // Whether the value at index can be handed to a parameter of the type.
        internal bool Assignable(IntPtr L, int index, Type type)
        {
            if (type == typeof(object))
                return true;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            switch (LuaAPI.lua_type(L, index))
            {
                case LuaTypes.LUA_TNIL:
                case LuaTypes.LUA_TNONE:
                    return !type.IsValueType || target != type;
                case LuaTypes.LUA_TBOOLEAN:
                    return target == typeof(bool);
                case LuaTypes.LUA_TNUMBER:
                    return (target.IsPrimitive && target != typeof(bool) && target != typeof(IntPtr)) || target.IsEnum || target == typeof(decimal);
                case LuaTypes.LUA_TSTRING:
                    return target == typeof(string) || target == typeof(byte[]);
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    return target == typeof(IntPtr);
                case LuaTypes.LUA_TTABLE:
                    return target.IsAssignableFrom(typeof(LuaTable)) || target.IsArray;
                case LuaTypes.LUA_TFUNCTION:
                    return target.IsAssignableFrom(typeof(LuaFunction)) || typeof(Delegate).IsAssignableFrom(target);
                case LuaTypes.LUA_TUSERDATA:
                    object o = ObjectAt(L, index);
                    return o is StaticType st ? target.IsInstanceOfType(st.Type) : target.IsInstanceOfType(o);
                default:
                    return false;
            }
        }

        // A Lua function as a delegate of the type: the generated bridge (a DelegateBridge subclass
        // that knows the type) when there is one, else a bridge built for the type's signature.
        Delegate CreateDelegate(IntPtr L, int index, Type delegateType)
        {
            LuaAPI.lua_pushvalue(L, index);
            int reference = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
            if (m_BridgeType == null)
                m_BridgeType = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType("XLua.DelegateBridge_Wrap")).FirstOrDefault(t => t != null) ?? typeof(DelegateBridge);
            var bridge = (DelegateBridge)Activator.CreateInstance(m_BridgeType, reference, m_Env);
            // Each conversion takes a new registry reference and builds a new bridge, and a type
            // with no generated bridge falls back to CreateGeneric; XLua reuses the bridge it
            // already holds for the same Lua function, and throws InvalidCastException ("This type
            // must add to CSharpCallLua") when no bridge for the type exists.
            return bridge.GetDelegateByType(delegateType) ?? bridge.CreateGeneric(delegateType);
        }

        // ---- metamethods of C# objects and of CS types ----

        int Index(IntPtr L)
        {
            try
            {
                object o = ObjectAt(L, 1);
                if (o is StaticType st)
                    return IndexMember(L, st.Type, null);
                if (o == null)
                    return LuaAPI.luaL_error(L, "attempt to index a released C# object");
                if (LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER)
                {
                    int i = LuaAPI.xlua_tointeger(L, 2);
                    if (o is Array && ArrayHook(ref m_ArrayGet, o, L, i, 0))
                        return 1;
                    if (o is IList list)
                    {
                        PushAny(L, list[i]);
                        return 1;
                    }
                }
                return IndexMember(L, o.GetType(), o);
            }
            catch (Exception e)
            {
                // The Lua error carries only e.Message, here and in the other catch blocks; XLua's
                // callbacks concatenate the exception itself, which also adds its type and stack
                // trace.
                return LuaAPI.luaL_error(L, "c# exception:" + e.Message);
            }
        }

        int IndexMember(IntPtr L, Type type, object target)
        {
            string name = LuaAPI.lua_tostring(L, 2);
            bool isStatic = target == null;
            foreach (MemberInfo m in type.GetMember(name ?? "", Members))
            {
                switch (m)
                {
                    case FieldInfo f when f.IsStatic == isStatic:
                        PushAny(L, f.GetValue(target));
                        return 1;
                    case PropertyInfo p when p.GetIndexParameters().Length == 0 && p.CanRead && p.GetMethod.IsStatic == isStatic:
                        PushAny(L, p.GetValue(target));
                        return 1;
                    case MethodInfo mi when mi.IsStatic == isStatic:
                        LuaAPI.lua_pushstring(L, name);
                        if (isStatic)
                            LuaAPI.lua_pushvalue(L, 1);
                        LuaAPI.lua_pushstdcallcfunction(L, isStatic ? m_CallStatic : m_CallInstance, isStatic ? 2 : 1);
                        return 1;
                    case Type nested when isStatic:
                        PushAny(L, new StaticType(nested));
                        return 1;
                }
            }
            return 0;
        }

        // The generated array accessors (ScriptBridge.ArrayValueAccessor's TryArrayGet/TryArraySet),
        // when the program has them, read and write typed arrays' elements first.
        bool ArrayHook(ref MethodInfo hook, object array, IntPtr L, int index, int valueIndex)
        {
            if (!m_ArrayHooksLooked)
            {
                m_ArrayHooksLooked = true;
                Type accessor = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("ScriptBridge.ArrayValueAccessor")).FirstOrDefault(t => t != null);
                m_ArrayGet = accessor?.GetMethod("TryArrayGet", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                m_ArraySet = accessor?.GetMethod("TryArraySet", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (hook == null)
                return false;
            object[] args = valueIndex == 0
                ? new object[] { array.GetType(), L, this, array, index }
                : new object[] { array.GetType(), L, this, array, index, valueIndex };
            return (bool)hook.Invoke(null, args);
        }

        int NewIndex(IntPtr L)
        {
            try
            {
                object o = ObjectAt(L, 1);
                Type type = o is StaticType st ? st.Type : o?.GetType();
                object target = o is StaticType ? null : o;
                if (type == null)
                    return LuaAPI.luaL_error(L, "attempt to index a released C# object");
                if (target is IList list && LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER)
                {
                    if (target is Array && ArrayHook(ref m_ArraySet, target, L, LuaAPI.xlua_tointeger(L, 2), 3))
                        return 0;
                    Type element = type.IsArray ? type.GetElementType() : typeof(object);
                    list[LuaAPI.xlua_tointeger(L, 2)] = GetObject(L, 3, element);
                    return 0;
                }
                string name = LuaAPI.lua_tostring(L, 2);
                foreach (MemberInfo m in type.GetMember(name ?? "", Members))
                {
                    if (m is FieldInfo f && f.IsStatic == (target == null))
                    {
                        f.SetValue(target, GetObject(L, 3, f.FieldType));
                        return 0;
                    }
                    if (m is PropertyInfo p && p.CanWrite && p.GetIndexParameters().Length == 0)
                    {
                        p.SetValue(target, GetObject(L, 3, p.PropertyType));
                        return 0;
                    }
                }
                return LuaAPI.luaL_error(L, "no such field or property: " + type.Name + "." + name);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e.Message);
            }
        }

        int CallInstance(IntPtr L)
        {
            string name = LuaAPI.lua_tostring(L, LuaIndexes.LUA_REGISTRYINDEX - 1);
            object target = ObjectAt(L, 1);
            if (target == null || target is StaticType)
                return LuaAPI.luaL_error(L, "call " + name + " with ':' on a C# object");
            return Invoke(L, target.GetType(), target, name, 2);
        }

        int CallStatic(IntPtr L)
        {
            string name = LuaAPI.lua_tostring(L, LuaIndexes.LUA_REGISTRYINDEX - 1);
            var type = ObjectAt(L, LuaIndexes.LUA_REGISTRYINDEX - 2) as StaticType;
            return Invoke(L, type?.Type, null, name, 1);
        }

        int Invoke(IntPtr L, Type type, object target, string name, int first)
        {
            try
            {
                if (type == null)
                    return LuaAPI.luaL_error(L, "no type for static call " + name);
                var methods = type.GetMember(name, MemberTypes.Method, Members).Cast<MethodBase>()
                    .Where(m => m.IsStatic == (target == null) && !m.ContainsGenericParameters);
                return CallBest(L, methods, target, first, name);
            }
            catch (TargetInvocationException e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + (e.InnerException ?? e).Message);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e.Message);
            }
        }

        // Picks the first overload whose parameters take the Lua arguments from index first to the
        // top, converts them and calls it; pushes the result, then out and ref values.
        int CallBest(IntPtr L, IEnumerable<MethodBase> candidates, object target, int first, string name)
        {
            int top = LuaAPI.lua_gettop(L);
            int given = top - first + 1;
            foreach (MethodBase m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = BindArgs(L, ps, first, given);
                if (args == null)
                    continue;
                object result = m is ConstructorInfo c ? c.Invoke(args) : m.Invoke(target, args);
                int pushed = 0;
                if (m is ConstructorInfo || ((MethodInfo)m).ReturnType != typeof(void))
                {
                    PushAny(L, result);
                    pushed++;
                }
                for (int i = 0; i < ps.Length; i++)
                    if (ps[i].ParameterType.IsByRef)
                    {
                        PushAny(L, args[i]);
                        pushed++;
                    }
                return pushed;
            }
            return LuaAPI.luaL_error(L, "invalid arguments to " + name);
        }

        object[] BindArgs(IntPtr L, ParameterInfo[] ps, int first, int given)
        {
            var args = new object[ps.Length];
            int lua = first;
            for (int i = 0; i < ps.Length; i++)
            {
                ParameterInfo p = ps[i];
                Type type = p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType;
                if (p.IsOut)
                {
                    args[i] = type.IsValueType ? Activator.CreateInstance(type) : null;
                    continue;
                }
                if (i == ps.Length - 1 && p.IsDefined(typeof(ParamArrayAttribute)))
                {
                    Type element = type.GetElementType();
                    int rest = Math.Max(0, first + given - lua);
                    Array array = Array.CreateInstance(element, rest);
                    for (int j = 0; j < rest; j++, lua++)
                    {
                        if (!Assignable(L, lua, element))
                            return null;
                        array.SetValue(GetObject(L, lua, element), j);
                    }
                    args[i] = array;
                    continue;
                }
                if (lua >= first + given)
                {
                    if (!p.HasDefaultValue)
                        return null;
                    args[i] = p.DefaultValue;
                    continue;
                }
                if (!Assignable(L, lua, type))
                    return null;
                args[i] = GetObject(L, lua, type);
                lua++;
            }
            return lua == first + given ? args : null;
        }

        int CallObject(IntPtr L)
        {
            try
            {
                object o = ObjectAt(L, 1);
                if (o is StaticType st)
                {
                    Type type = st.Type;
                    if (type.IsValueType && LuaAPI.lua_gettop(L) == 1)
                    {
                        PushAny(L, Activator.CreateInstance(type));
                        return 1;
                    }
                    return CallBest(L, type.GetConstructors(), null, 2, type.Name);
                }
                if (o is Delegate d)
                    return CallBest(L, new[] { d.GetType().GetMethod("Invoke") }, d, 2, "delegate");
                return LuaAPI.luaL_error(L, "attempt to call a C# object");
            }
            catch (TargetInvocationException e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + (e.InnerException ?? e).Message);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e.Message);
            }
        }

        int Collect(IntPtr L)
        {
            IntPtr ud = LuaAPI.lua_touserdata(L, 1);
            int index = Marshal.ReadInt32(ud);
            if (index < m_Objects.Count && m_Objects[index] != null)
            {
                m_Indexes.Remove(m_Objects[index]);
                m_Objects[index] = null;
                m_Free.Push(index);
            }
            return 0;
        }

        int ToLuaString(IntPtr L)
        {
            // Gives ToString() alone, or "null" for a released object; XLua's __tostring appends
            // ": " and GetHashCode(), and gives "<invalid c# object>" when the object is gone.
            LuaAPI.lua_pushstring(L, ObjectAt(L, 1)?.ToString() ?? "null");
            return 1;
        }

        int Equal(IntPtr L)
        {
            LuaAPI.lua_pushboolean(L, Equals(ObjectAt(L, 1), ObjectAt(L, 2)));
            return 1;
        }

        int Length(IntPtr L)
        {
            object o = ObjectAt(L, 1);
            LuaAPI.lua_pushinteger(L, o is ICollection c ? c.Count : 0);
            return 1;
        }

        // CS.<full name>: the type of that name in a loaded assembly, or nil.
        int FindType(IntPtr L)
        {
            string name = LuaAPI.lua_tostring(L, 1);
            Type type;
            lock (s_Types)
                if (!s_Types.TryGetValue(name, out type))
                    s_Types[name] = type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
            if (type == null)
                return 0;
            PushAny(L, new StaticType(type));
            return 1;
        }
    }
}
