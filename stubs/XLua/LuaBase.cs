// Stand-in for xLua's LuaTable and its delegate bridge: Lua tables held from C# through registry
// references, and Lua functions turned into C# delegates of any type.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using XLua.LuaDLL;

namespace XLua
{
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }

    // A Lua table held from C# through a registry reference (LuaEnv.Global).
    public class LuaTable
    {
        internal readonly ObjectTranslator translator;
        internal readonly int luaReference;

        internal LuaTable(ObjectTranslator tr, IntPtr L, int index)
        {
            translator = tr;
            Native.lua_pushvalue(L, index);
            luaReference = Native.luaL_ref(L, Lua.LUA_REGISTRYINDEX);
        }

        ~LuaTable()
        {
            translator.releaseQueue.Enqueue(luaReference);
        }

        /// <summary>
        /// Set is the only table member here. xLua's LuaTable also has Get, Dispose and the other
        /// LuaBase members, so code that calls them will not build against this stub.
        /// </summary>
        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            translator.PCallRef(translator.setRef, new object[] { this, key, value }, 0, null);
        }
    }

    // Target of every delegate made from a Lua function: holds the function's registry reference.
    public sealed class DelegateBridge
    {
        internal readonly ObjectTranslator translator;
        internal readonly int reference;
        static readonly ConcurrentDictionary<Type, Func<DelegateBridge, Delegate>> factories = new ConcurrentDictionary<Type, Func<DelegateBridge, Delegate>>();

        internal DelegateBridge(ObjectTranslator tr, int reference)
        {
            translator = tr;
            this.reference = reference;
        }

        ~DelegateBridge()
        {
            translator.releaseQueue.Enqueue(reference);
        }

        public object Invoke(object[] args, Type ret)
        {
            if (ret == typeof(void))
            {
                translator.PCallRef(reference, args, 0, null);
                return null;
            }
            object r = translator.PCallRef(reference, args, 1, new[] { ret })[0];
            return r == null && ret.IsValueType ? Activator.CreateInstance(ret) : r;
        }

        internal static Delegate Create(Type delegateType, DelegateBridge bridge)
        {
            return factories.GetOrAdd(delegateType, Build)(bridge);
        }

        // bridge => (a, b, ...) => (R)bridge.Invoke(new object[] { a, b, ... }, typeof(R))
        static Func<DelegateBridge, Delegate> Build(Type dt)
        {
            var inv = dt.GetMethod("Invoke");
            var b = Expression.Parameter(typeof(DelegateBridge), "b");
            var ps = inv.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            var arr = Expression.NewArrayInit(typeof(object), ps.Select(p => (Expression)Expression.Convert(p, typeof(object))));
            Expression call = Expression.Call(b, typeof(DelegateBridge).GetMethod(nameof(Invoke)), arr, Expression.Constant(inv.ReturnType, typeof(Type)));
            if (inv.ReturnType != typeof(void))
            {
                call = Expression.Convert(call, inv.ReturnType);
            }
            var inner = Expression.Lambda(dt, call, ps);
            return Expression.Lambda<Func<DelegateBridge, Delegate>>(inner, b).Compile();
        }
    }
}
