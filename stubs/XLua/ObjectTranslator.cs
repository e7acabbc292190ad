// Stand-in for xLua's ObjectTranslator and ObjectTranslatorPool: C# objects as Lua userdata
// (a handle into an object table), value conversion both ways, the per-type metatables and class
// tables, and the dispatcher every C# function pushed into Lua goes through.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using XLua.LuaDLL;

namespace XLua
{
    public class ObjectTranslatorPool
    {
        public static ObjectTranslatorPool Instance { get; } = new ObjectTranslatorPool();

        readonly Dictionary<IntPtr, ObjectTranslator> map = new Dictionary<IntPtr, ObjectTranslator>();
        IntPtr lastL;
        ObjectTranslator last;

        internal void Add(IntPtr L, ObjectTranslator tr)
        {
            map[L] = tr;
        }

        internal void Remove(IntPtr L)
        {
            map.Remove(L);
            if (lastL == L)
            {
                lastL = IntPtr.Zero;
                last = null;
            }
        }

        public ObjectTranslator Find(IntPtr L)
        {
            if (L == lastL && last != null)
            {
                return last;
            }
            if (map.TryGetValue(L, out ObjectTranslator tr))
            {
                lastL = L;
                last = tr;
                return tr;
            }
            if (map.Count == 0 || L == IntPtr.Zero)
            {
                return null;
            }
            // A coroutine thread: its main thread is in the registry (LUA_RIDX_MAINTHREAD).
            Native.lua_rawgeti(L, Lua.LUA_REGISTRYINDEX, 1);
            IntPtr main = Native.lua_tothread(L, -1);
            Native.Pop(L, 1);
            map.TryGetValue(main, out tr);
            return tr;
        }
    }

    public partial class ObjectTranslator
    {
        const int REG = Lua.LUA_REGISTRYINDEX;
        const long Magic = 0x314A424F41554C58; // "XLUAOBJ1"

        internal IntPtr L;
        internal string pendingError;
        internal bool disposed;
        internal readonly List<lua_CSFunction> funcs = new List<lua_CSFunction>();

        readonly Dictionary<long, object> objects = new Dictionary<long, object>();
        readonly Dictionary<object, long> reverseMap = new Dictionary<object, long>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<object, long> enumMap = new Dictionary<object, long>();
        long nextId = 1;
        readonly Dictionary<Type, int> metaRefs = new Dictionary<Type, int>();
        readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
        readonly Dictionary<Type, Action<IntPtr>> delayWrap = new Dictionary<Type, Action<IntPtr>>();
        readonly HashSet<Type> loading = new HashSet<Type>();
        readonly HashSet<Type> wrapped = new HashSet<Type>();
        readonly Dictionary<(IntPtr, Type), WeakReference<Delegate>> delegateCache = new Dictionary<(IntPtr, Type), WeakReference<Delegate>>();
        int delegateSweepAt = 256;
        readonly ConditionalWeakTable<Delegate, DelegateBridge> bridges = new ConditionalWeakTable<Delegate, DelegateBridge>();
        internal readonly ConcurrentQueue<int> releaseQueue = new ConcurrentQueue<int>();

        // Registry references to the bootstrap's helpers.
        internal int cacheRef, wrapRef, objMetaRef, clsMetaRef, tracebackRef, setRef;

        static readonly IntPtr sentinel = Marshal.AllocHGlobal(8);
        static readonly unsafe IntPtr dispatchPtr = (IntPtr)(delegate* unmanaged[Cdecl]<IntPtr, int>)&Dispatch;
        internal static readonly unsafe IntPtr gcPtr = (IntPtr)(delegate* unmanaged[Cdecl]<IntPtr, int>)&GcMeta;
        internal static readonly unsafe IntPtr eqPtr = (IntPtr)(delegate* unmanaged[Cdecl]<IntPtr, int>)&EqMeta;
        internal static readonly unsafe IntPtr tostringPtr = (IntPtr)(delegate* unmanaged[Cdecl]<IntPtr, int>)&ToStringMeta;

        internal ObjectTranslator(IntPtr L)
        {
            this.L = L;
        }

        internal static void PushSentinel(IntPtr L) => Native.lua_pushlightuserdata(L, sentinel);

        public void DelayWrapLoader(Type type, Action<IntPtr> loader)
        {
            delayWrap[type] = loader;
            wrapped.Add(type);
        }

        // ---- C# functions as Lua functions --------------------------------------------------

        // Pushes fn as a Lua function: a C closure over the dispatcher (upvalue: index into funcs),
        // wrapped by the Lua-side checker that raises the error the call may have reported.
        internal void PushFunction(IntPtr L, lua_CSFunction fn)
        {
            Native.lua_checkstack(L, 4);
            Native.lua_rawgeti(L, REG, wrapRef);
            PushRawFunction(L, fn);
            Native.PCall(L, 1, 1, 0);
        }

        // The bare dispatcher closure (returns the sentinel and message on failure).
        internal void PushRawFunction(IntPtr L, lua_CSFunction fn)
        {
            int id = funcs.Count;
            funcs.Add(fn);
            Native.lua_pushinteger(L, id);
            Native.lua_pushcclosure(L, dispatchPtr, 1);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvCdecl) })]
        static int Dispatch(IntPtr L)
        {
            ObjectTranslator tr = null;
            string err;
            try
            {
                tr = ObjectTranslatorPool.Instance.Find(L);
                if (tr == null)
                {
                    Lua.lua_pushstring(L, "lua state has no translator");
                    return 1;
                }
                long id = Native.lua_tointegerx(L, Lua.lua_upvalueindex(1), out _);
                tr.pendingError = null;
                int n = tr.funcs[(int)id](L);
                if (tr.pendingError == null)
                {
                    return n;
                }
                err = tr.pendingError;
            }
            catch (Exception e)
            {
                err = ExceptionMessage(e);
            }
            if (tr != null)
            {
                tr.pendingError = null;
            }
            try
            {
                Native.lua_checkstack(L, 2);
                PushSentinel(L);
                Lua.lua_pushstring(L, err);
                return 2;
            }
            catch
            {
                return 0;
            }
        }

        internal static string ExceptionMessage(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            if (e is LuaException)
            {
                return e.Message;
            }
            return "c# exception:" + e.Message + ",stack:" + e.StackTrace;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvCdecl) })]
        static int GcMeta(IntPtr L)
        {
            try
            {
                ObjectTranslator tr = ObjectTranslatorPool.Instance.Find(L);
                if (tr != null && tr.TryGetId(L, 1, out long id) && tr.objects.Remove(id, out object o))
                {
                    Dictionary<object, long> m = o is Enum ? tr.enumMap : tr.reverseMap;
                    if (m.TryGetValue(o, out long cur) && cur == id)
                    {
                        m.Remove(o);
                    }
                }
            }
            catch
            {
            }
            return 0;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvCdecl) })]
        static int EqMeta(IntPtr L)
        {
            bool eq = false;
            try
            {
                ObjectTranslator tr = ObjectTranslatorPool.Instance.Find(L);
                object a = tr?.FastGetCSObj(L, 1), b = tr?.FastGetCSObj(L, 2);
                eq = a != null && b != null && (ReferenceEquals(a, b) || a.Equals(b));
            }
            catch
            {
            }
            Native.lua_pushboolean(L, eq ? 1 : 0);
            return 1;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvCdecl) })]
        static int ToStringMeta(IntPtr L)
        {
            string s;
            try
            {
                object o = ObjectTranslatorPool.Instance.Find(L)?.FastGetCSObj(L, 1);
                // Lua's tostring on a wrapped object gives only ToString() (or the type name) in
                // this stub, and "null" when the handle resolves to nothing; xLua appends ": " and
                // the object's hash code, and gives "<invalid c# object>" for a missing object.
                s = o == null ? "null" : (o.ToString() ?? o.GetType().FullName);
            }
            catch (Exception e)
            {
                s = "<" + e.GetType().Name + ">";
            }
            try
            {
                Lua.lua_pushstring(L, s);
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        // ---- objects -----------------------------------------------------------------------

        bool TryGetId(IntPtr L, int index, out long id)
        {
            id = 0;
            if (Native.lua_type(L, index) != (int)LuaTypes.LUA_TUSERDATA || (ulong)Native.lua_rawlen(L, index) != 16)
            {
                return false;
            }
            IntPtr p = Native.lua_touserdata(L, index);
            if (Marshal.ReadInt64(p) != Magic)
            {
                return false;
            }
            id = Marshal.ReadInt64(p, 8);
            return true;
        }

        public object FastGetCSObj(IntPtr L, int index)
        {
            if (TryGetId(L, index, out long id) && objects.TryGetValue(id, out object o))
            {
                return o;
            }
            return null;
        }

        public void Push(IntPtr L, object o)
        {
            switch (o)
            {
                case null:
                    Native.lua_pushnil(L);
                    return;
                case string s:
                    Lua.lua_pushstring(L, s);
                    return;
                case bool b:
                    Native.lua_pushboolean(L, b ? 1 : 0);
                    return;
                case sbyte or byte or short or ushort or int or uint or long or char:
                    Native.lua_pushinteger(L, Convert.ToInt64(o));
                    return;
                case ulong ul:
                    Native.lua_pushinteger(L, (long)ul);
                    return;
                case float or double or decimal:
                    Native.lua_pushnumber(L, Convert.ToDouble(o));
                    return;
                case IntPtr ptr:
                    Native.lua_pushlightuserdata(L, ptr);
                    return;
                case LuaTable lt:
                    Native.lua_rawgeti(L, REG, lt.luaReference);
                    return;
                case Delegate del when bridges.TryGetValue(del, out DelegateBridge br):
                    Native.lua_rawgeti(L, REG, br.reference);
                    return;
                case Enum:
                    PushObject(L, o, enumMap);
                    return;
            }
            // A byte[] falls through to here and reaches Lua as object userdata in this stub,
            // whereas xLua pushes a byte[] as a Lua string.
            PushObject(L, o, o.GetType().IsValueType ? null : reverseMap);
        }

        void PushObject(IntPtr L, object o, Dictionary<object, long> cache)
        {
            Native.lua_checkstack(L, 6);
            if (cache != null && cache.TryGetValue(o, out long id))
            {
                Native.lua_rawgeti(L, REG, cacheRef);
                if (Native.lua_rawgeti(L, -1, id) == (int)LuaTypes.LUA_TUSERDATA)
                {
                    Native.lua_rotate(L, -2, 1);
                    Native.Pop(L, 1);
                    return;
                }
                // Collected by Lua but not finalized yet: give the object a new handle.
                Native.Pop(L, 2);
                cache.Remove(o);
            }
            id = nextId++;
            objects[id] = o;
            if (cache != null)
            {
                cache[o] = id;
            }
            IntPtr p = Native.lua_newuserdatauv(L, (UIntPtr)16, 0);
            Marshal.WriteInt64(p, Magic);
            Marshal.WriteInt64(p, 8, id);
            PushTypeMeta(L, o.GetType());
            Native.lua_setmetatable(L, -2);
            if (cache != null)
            {
                Native.lua_rawgeti(L, REG, cacheRef);
                Native.lua_pushvalue(L, -2);
                Native.lua_rawseti(L, -2, id);
                Native.Pop(L, 1);
            }
        }

        // Calls the registry-held function `funcRef` on the main state with args; nresults as lua_pcall
        // (-1 for all). Lua errors become LuaException (message with traceback).
        internal object[] PCallRef(int funcRef, object[] args, int nresults, Type[] types)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("LuaEnv");
            }
            int top = Native.lua_gettop(L);
            try
            {
                Native.lua_checkstack(L, args.Length + 4);
                Native.lua_rawgeti(L, REG, tracebackRef);
                Native.lua_rawgeti(L, REG, funcRef);
                foreach (object a in args)
                {
                    Push(L, a);
                }
                if (Native.PCall(L, args.Length, nresults, top + 1) != 0)
                {
                    throw new LuaException(ErrorText(L, -1));
                }
                var res = new object[Native.lua_gettop(L) - top - 1];
                for (int i = 0; i < res.Length; i++)
                {
                    res[i] = GetObject(L, top + 2 + i, types != null && i < types.Length ? types[i] : typeof(object));
                }
                return res;
            }
            finally
            {
                Native.lua_settop(L, top);
            }
        }

        internal static string ErrorText(IntPtr L, int index)
        {
            int t = Native.lua_type(L, index);
            if (t == (int)LuaTypes.LUA_TSTRING || t == (int)LuaTypes.LUA_TNUMBER)
            {
                return Lua.lua_tostring(L, index);
            }
            return "(error object is a " + LuaTypeName(L, index) + " value)";
        }

        // ---- type metatables and class tables ------------------------------------------------

        void EnsureLoaded(IntPtr L, Type type, bool needClass)
        {
            if (delayWrap.TryGetValue(type, out Action<IntPtr> loader) && loading.Add(type))
            {
                int top = Native.lua_gettop(L);
                try
                {
                    delayWrap.Remove(type);
                    loader(L);
                }
                finally
                {
                    Native.lua_settop(L, top);
                    loading.Remove(type);
                }
            }
            if (!metaRefs.ContainsKey(type))
            {
                Utils.BeginObjectRegister(type, L, this, 0, 0, 0, 0);
                Utils.EndObjectRegister(type, L, this, null, null, null, null, null);
            }
            if (needClass && !classRefs.ContainsKey(type))
            {
                Utils.BeginClassRegister(type, L, null, 0, 0, 0);
                Utils.EndClassRegister(type, L, this);
            }
        }

        internal void PushTypeMeta(IntPtr L, Type type)
        {
            if (!metaRefs.TryGetValue(type, out int r))
            {
                EnsureLoaded(L, type, false);
                r = metaRefs[type];
            }
            Native.lua_rawgeti(L, REG, r);
        }

        internal void PushClassTable(IntPtr L, Type type)
        {
            if (!classRefs.TryGetValue(type, out int r))
            {
                EnsureLoaded(L, type, true);
                r = classRefs[type];
            }
            Native.lua_rawgeti(L, REG, r);
        }

        // Stack: mt, methods, getters, setters (or cls, clsmeta, getters, setters) on top.
        internal void FinishRegister(IntPtr L, Type type, bool isClass)
        {
            int top = Native.lua_gettop(L);
            Native.lua_rawgeti(L, REG, isClass ? clsMetaRef : objMetaRef);
            for (int i = 3; i >= 0; i--)
            {
                Native.lua_pushvalue(L, top - i);
            }
            if (Native.PCall(L, 4, 0, 0) != 0)
            {
                string msg = Lua.lua_tostring(L, -1);
                Native.lua_settop(L, top - 4);
                throw new LuaException("register " + type + ": " + msg);
            }
            Native.lua_pushvalue(L, top - 3);
            int r = Native.luaL_ref(L, REG);
            Dictionary<Type, int> refs = isClass ? classRefs : metaRefs;
            if (refs.TryGetValue(type, out int old))
            {
                Native.luaL_unref(L, REG, old);
            }
            refs[type] = r;
            Native.lua_settop(L, top - 4);
        }

        // ---- Lua to C# -------------------------------------------------------------------------

        public bool Assignable<T>(IntPtr L, int index) => Score(L, index, typeof(T)) > 0;

        public void Get<T>(IntPtr L, int index, out T v)
        {
            object o = GetObject(L, index, typeof(T));
            v = o == null ? default : (T)o;
        }

        public T GetDelegate<T>(IntPtr L, int index) where T : class
        {
            switch ((LuaTypes)Native.lua_type(L, index))
            {
                case LuaTypes.LUA_TNONE:
                case LuaTypes.LUA_TNIL:
                    return null;
                case LuaTypes.LUA_TFUNCTION:
                    return (T)(object)CreateDelegate(L, index, typeof(T));
                case LuaTypes.LUA_TUSERDATA:
                    if (FastGetCSObj(L, index) is T d)
                    {
                        return d;
                    }
                    break;
            }
            // Any value that is not nil, none, a function or a matching userdata throws
            // InvalidCastException in this stub, and a userdata holding some other type also ends
            // up here; xLua's GetDelegate returns null for the types that are neither function nor
            // userdata.
            throw new InvalidCastException("cannot convert lua " + LuaTypeName(L, index) + " to " + typeof(T));
        }

        Delegate CreateDelegate(IntPtr L, int index, Type type)
        {
            ReleasePending();
            index = Native.lua_absindex(L, index);
            var key = (Native.lua_topointer(L, index), type);
            if (delegateCache.TryGetValue(key, out WeakReference<Delegate> wr) && wr.TryGetTarget(out Delegate cached))
            {
                return cached;
            }
            Native.lua_pushvalue(L, index);
            var bridge = new DelegateBridge(this, Native.luaL_ref(L, REG));
            Delegate d = DelegateBridge.Create(type, bridge);
            bridges.AddOrUpdate(d, bridge);
            delegateCache[key] = new WeakReference<Delegate>(d);
            if (delegateCache.Count >= delegateSweepAt)
            {
                var dead = new List<(IntPtr, Type)>();
                foreach (var kv in delegateCache)
                {
                    if (!kv.Value.TryGetTarget(out _))
                    {
                        dead.Add(kv.Key);
                    }
                }
                foreach (var k in dead)
                {
                    delegateCache.Remove(k);
                }
                delegateSweepAt = Math.Max(256, delegateCache.Count * 2);
            }
            return d;
        }

        internal void ReleasePending()
        {
            while (!disposed && releaseQueue.TryDequeue(out int r))
            {
                Native.luaL_unref(L, REG, r);
            }
        }

        internal static string LuaTypeName(IntPtr L, int index) => ((LuaTypes)Native.lua_type(L, index)).ToString().Substring(5).ToLowerInvariant();

        static bool IsIntegral(Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Char:
                    return !t.IsEnum;
            }
            return false;
        }

        static bool IsFloat(Type t) => t == typeof(float) || t == typeof(double) || t == typeof(decimal);

        static Type ListElement(Type t)
        {
            if (t.IsGenericType)
            {
                Type g = t.GetGenericTypeDefinition();
                if (g == typeof(List<>) || g == typeof(IList<>) || g == typeof(ICollection<>) || g == typeof(IEnumerable<>)
                    || g == typeof(IReadOnlyList<>) || g == typeof(IReadOnlyCollection<>))
                {
                    return t.GetGenericArguments()[0];
                }
            }
            return null;
        }

        internal bool IsClassTable(IntPtr L, int index, out Type type)
        {
            type = null;
            if (Native.lua_type(L, index) != (int)LuaTypes.LUA_TTABLE)
            {
                return false;
            }
            Native.RawGetString(L, index, "UnderlyingSystemType");
            type = FastGetCSObj(L, -1) as Type;
            Native.Pop(L, 1);
            return type != null;
        }

        // How well the Lua value at index converts to type: 0 = not at all, higher = closer.
        internal int Score(IntPtr L, int index, Type type)
        {
            if (type.IsByRef)
            {
                type = type.GetElementType();
            }
            if (type == typeof(object))
            {
                return 1;
            }
            Type nt = Nullable.GetUnderlyingType(type);
            bool nullable = !type.IsValueType || nt != null;
            nt = nt ?? type;
            switch ((LuaTypes)Native.lua_type(L, index))
            {
                case LuaTypes.LUA_TNONE:
                case LuaTypes.LUA_TNIL:
                    return nullable ? 2 : 0;
                case LuaTypes.LUA_TBOOLEAN:
                    return nt == typeof(bool) ? 3 : 0;
                case LuaTypes.LUA_TNUMBER:
                    bool isInt = Native.lua_isinteger(L, index) != 0;
                    if (nt.IsEnum)
                    {
                        return 2;
                    }
                    if (IsIntegral(nt))
                    {
                        return !isInt ? 1 : nt == typeof(int) ? 4 : nt == typeof(long) ? 3 : 2;
                    }
                    if (IsFloat(nt))
                    {
                        return nt == typeof(decimal) ? 1 : isInt ? 2 : nt == typeof(double) ? 4 : 3;
                    }
                    return 0;
                case LuaTypes.LUA_TSTRING:
                    return nt == typeof(string) ? 3 : 0;
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    return nt == typeof(IntPtr) ? 3 : 0;
                case LuaTypes.LUA_TFUNCTION:
                    return typeof(Delegate).IsAssignableFrom(nt) && nt != typeof(Delegate) && nt != typeof(MulticastDelegate) ? 2 : 0;
                case LuaTypes.LUA_TTABLE:
                    return nt.IsArray || ListElement(nt) != null ? 2 : 0;
                case LuaTypes.LUA_TUSERDATA:
                    object o = FastGetCSObj(L, index);
                    if (o == null)
                    {
                        return 0;
                    }
                    if (o.GetType() == nt)
                    {
                        return 4;
                    }
                    return nt.IsInstanceOfType(o) ? 3 : 0;
            }
            return 0;
        }

        public object GetObject(IntPtr L, int index, Type type)
        {
            if (type.IsByRef)
            {
                type = type.GetElementType();
            }
            index = Native.lua_absindex(L, index);
            LuaTypes lt = (LuaTypes)Native.lua_type(L, index);
            if (type == typeof(object))
            {
                return ToNatural(L, index, lt);
            }
            Type nt = Nullable.GetUnderlyingType(type) ?? type;
            object r = null;
            switch (lt)
            {
                case LuaTypes.LUA_TNONE:
                case LuaTypes.LUA_TNIL:
                    return nt == type && type.IsValueType ? Activator.CreateInstance(type) : null;
                case LuaTypes.LUA_TBOOLEAN:
                    if (nt == typeof(bool))
                    {
                        return Native.lua_toboolean(L, index) != 0;
                    }
                    break;
                case LuaTypes.LUA_TNUMBER:
                    r = ToNumber(L, index, nt);
                    break;
                case LuaTypes.LUA_TSTRING:
                    if (nt == typeof(string))
                    {
                        return Lua.lua_tostring(L, index);
                    }
                    break;
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    if (nt == typeof(IntPtr))
                    {
                        return Native.lua_touserdata(L, index);
                    }
                    break;
                case LuaTypes.LUA_TFUNCTION:
                    if (typeof(Delegate).IsAssignableFrom(nt))
                    {
                        return CreateDelegate(L, index, nt);
                    }
                    break;
                case LuaTypes.LUA_TUSERDATA:
                    object o = FastGetCSObj(L, index);
                    if (o != null && nt.IsInstanceOfType(o))
                    {
                        return o;
                    }
                    break;
                case LuaTypes.LUA_TTABLE:
                    r = FromTable(L, index, nt);
                    break;
            }
            if (r == null && type.IsValueType && Nullable.GetUnderlyingType(type) == null)
            {
                throw new InvalidCastException("cannot convert lua " + LuaTypeName(L, index) + " to " + type);
            }
            return r;
        }

        object ToNatural(IntPtr L, int index, LuaTypes lt)
        {
            switch (lt)
            {
                case LuaTypes.LUA_TBOOLEAN:
                    return Native.lua_toboolean(L, index) != 0;
                case LuaTypes.LUA_TNUMBER:
                    if (Native.lua_isinteger(L, index) != 0)
                    {
                        return Native.lua_tointegerx(L, index, out _);
                    }
                    return Native.lua_tonumberx(L, index, IntPtr.Zero);
                case LuaTypes.LUA_TSTRING:
                    return Lua.lua_tostring(L, index);
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    return Native.lua_touserdata(L, index);
                case LuaTypes.LUA_TUSERDATA:
                    return FastGetCSObj(L, index);
                case LuaTypes.LUA_TTABLE:
                    return new LuaTable(this, L, index);
            }
            return null;
        }

        static object ToNumber(IntPtr L, int index, Type t)
        {
            bool isInt = Native.lua_isinteger(L, index) != 0;
            long l = isInt ? Native.lua_tointegerx(L, index, out _) : 0;
            double d = isInt ? l : Native.lua_tonumberx(L, index, IntPtr.Zero);
            if (!isInt)
            {
                l = (long)d;
            }
            if (t.IsEnum)
            {
                return Enum.ToObject(t, l);
            }
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.SByte: return (sbyte)l;
                case TypeCode.Byte: return (byte)l;
                case TypeCode.Int16: return (short)l;
                case TypeCode.UInt16: return (ushort)l;
                case TypeCode.Int32: return (int)l;
                case TypeCode.UInt32: return (uint)l;
                case TypeCode.Int64: return l;
                case TypeCode.UInt64: return (ulong)l;
                case TypeCode.Char: return (char)l;
                case TypeCode.Single: return (float)d;
                case TypeCode.Double: return d;
                case TypeCode.Decimal: return (decimal)d;
            }
            return null;
        }

        // A Lua table as an array or list of the element type.
        object FromTable(IntPtr L, int index, Type t)
        {
            Type et = t.IsArray ? t.GetElementType() : ListElement(t);
            if (et == null)
            {
                return null;
            }
            Native.lua_checkstack(L, 4);
            int n = (int)Native.lua_rawlen(L, index);
            IList list = t.IsArray ? Array.CreateInstance(et, n) : (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
            for (int i = 0; i < n; i++)
            {
                Native.lua_rawgeti(L, index, i + 1);
                object v = GetObject(L, -1, et);
                Native.Pop(L, 1);
                if (t.IsArray)
                {
                    list[i] = v;
                }
                else
                {
                    list.Add(v);
                }
            }
            return list;
        }
    }
}
