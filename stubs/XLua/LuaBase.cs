// Stand-in for xLua's LuaBase/LuaTable/LuaFunction and its delegate bridge: Lua values held from
// C# through registry references, and Lua functions turned into C# delegates of any type.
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

    public abstract class LuaBase : IDisposable
    {
        internal readonly ObjectTranslator translator;
        internal readonly int luaReference;
        bool disposed;

        internal LuaBase(ObjectTranslator tr, IntPtr L, int index)
        {
            translator = tr;
            Native.lua_pushvalue(L, index);
            luaReference = Native.luaL_ref(L, Lua.LUA_REGISTRYINDEX);
        }

        ~LuaBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
                translator.releaseQueue.Enqueue(luaReference);
            }
        }
    }

    public class LuaTable : LuaBase
    {
        internal LuaTable(ObjectTranslator tr, IntPtr L, int index) : base(tr, L, index)
        {
        }

        public TValue Get<TValue>(string key) => Get<string, TValue>(key);

        public TValue Get<TKey, TValue>(TKey key)
        {
            object r = translator.PCallRef(translator.getRef, new object[] { this, key }, 1, new[] { typeof(TValue) })[0];
            return r == null ? default : (TValue)r;
        }

        public void Get<TKey, TValue>(TKey key, out TValue value)
        {
            value = Get<TKey, TValue>(key);
        }

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            translator.PCallRef(translator.setRef, new object[] { this, key, value }, 0, null);
        }

        public int Length
        {
            get
            {
                IntPtr L = translator.L;
                Native.lua_rawgeti(L, Lua.LUA_REGISTRYINDEX, luaReference);
                int n = (int)Native.lua_rawlen(L, -1);
                Native.Pop(L, 1);
                return n;
            }
        }

        public override string ToString() => "table :" + luaReference;
    }

    public class LuaFunction : LuaBase
    {
        internal LuaFunction(ObjectTranslator tr, IntPtr L, int index) : base(tr, L, index)
        {
        }

        public object[] Call(params object[] args) => translator.PCallRef(luaReference, args ?? new object[0], Lua.LUA_MULTRET, null);

        public object[] Call(object[] args, Type[] returnTypes) => translator.PCallRef(luaReference, args ?? new object[0], Lua.LUA_MULTRET, returnTypes);

        public T Cast<T>() where T : class
        {
            IntPtr L = translator.L;
            Native.lua_rawgeti(L, Lua.LUA_REGISTRYINDEX, luaReference);
            try
            {
                return translator.GetDelegate<T>(L, -1);
            }
            finally
            {
                Native.Pop(L, 1);
            }
        }

        public override string ToString() => "function :" + luaReference;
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
