// Stand-in for XLua's DelegateBridgeBase and DelegateBridge: a Lua function held for a C# delegate.
// The generated DelegateBridge_Wrap, when it is built, gives the delegate for the types it knows;
// for any other delegate type the bridge builds one that passes the arguments and converts the result.
using System;
using System.Linq;
using System.Linq.Expressions;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public abstract class DelegateBridgeBase : LuaBase
    {
        protected int errorFuncRef;

        protected DelegateBridgeBase(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
            errorFuncRef = luaenv.errorFuncRef;
        }

        internal LuaEnv Env => luaEnv;
    }

    public class DelegateBridge : DelegateBridgeBase
    {
        public DelegateBridge(int reference, LuaEnv luaenv) : base(reference, luaenv) { }

        // Calls the function pcall_prepare pushed; a Lua error leaves the stack as it was before
        // the error handler and comes back as LuaException.
        public void PCall(IntPtr L, int nArgs, int nResults, int errFunc)
        {
            if (LuaAPI.lua_pcall(L, nArgs, nResults, errFunc) != 0)
                luaEnv.ThrowError(errFunc - 1);
        }

        public virtual Delegate GetDelegateByType(Type type) => null;

        internal Delegate CreateGeneric(Type delegateType)
        {
            var invoke = delegateType.GetMethod("Invoke");
            var ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            if (ps.Any(p => p.IsByRef))
                throw new InvalidCastException("no bridge for " + delegateType + " (ref or out parameters)");
            var parameters = invoke.GetParameters();
            bool spreadLast = parameters.Length > 0 && parameters[parameters.Length - 1].IsDefined(typeof(ParamArrayAttribute), false);
            Expression body = Expression.Call(Expression.Constant(this), typeof(DelegateBridge).GetMethod(nameof(InvokeWith), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance),
                Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))),
                Expression.Constant(invoke.ReturnType), Expression.Constant(spreadLast));
            if (invoke.ReturnType != typeof(void))
                body = Expression.Convert(body, invoke.ReturnType);
            return Expression.Lambda(delegateType, body, ps).Compile();
        }

        // A params array at the end goes to Lua as separate arguments.
        object InvokeWith(object[] args, Type returnType, bool spreadLast)
        {
            IntPtr L = luaEnv.L;
            int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
            var values = args.ToList();
            if (spreadLast && values[values.Count - 1] is Array rest)
            {
                values.RemoveAt(values.Count - 1);
                values.AddRange(rest.Cast<object>());
            }
            foreach (object arg in values)
                luaEnv.translator.PushAny(L, arg);
            bool returns = returnType != typeof(void);
            PCall(L, values.Count, returns ? 1 : 0, errFunc);
            object result = returns ? luaEnv.translator.GetObject(L, errFunc + 1, returnType) : null;
            LuaAPI.lua_settop(L, errFunc - 1);
            return result;
        }
    }
}
