// Stand-in for xLua's reflection binding: members a type's wrapper does not register (or every
// member of a type that has no wrapper) are found by reflection on first access and cached in the
// type's Lua tables (methods/getters/setters, or the class table for statics).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using XLua.LuaDLL;

namespace XLua
{
    public partial class ObjectTranslator
    {
        const BindingFlags PubInst = BindingFlags.Public | BindingFlags.Instance;
        const BindingFlags PubStatic = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        sealed class MethodGroup
        {
            public string Name;
            public Type Type;
            public MethodBase[] Methods;
            public ParameterInfo[][] Params;
            public bool IsInstance;
        }

        static readonly Dictionary<(Type, string, bool), object> memberCache = new Dictionary<(Type, string, bool), object>();

        internal static string TypeName(Type t) => (t.FullName ?? t.Name).Replace('+', '.');

        // A MethodGroup, PropertyInfo, FieldInfo, Type (nested) or null.
        static object FindMember(Type t, string name, bool isStatic)
        {
            var key = (t, name, isStatic);
            lock (memberCache)
            {
                if (memberCache.TryGetValue(key, out object m))
                {
                    return m;
                }
            }
            object found = null;
            MethodBase[] methods = t.GetMethods(isStatic ? PubStatic : PubInst)
                .Where(mi => mi.Name == name && !mi.IsGenericMethodDefinition).ToArray<MethodBase>();
            if (methods.Length > 0)
            {
                found = MakeGroup(t, name, methods, !isStatic);
            }
            BindingFlags decl = BindingFlags.Public | BindingFlags.DeclaredOnly | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            for (Type c = t; found == null && c != null; c = c.BaseType)
            {
                found = (object)c.GetProperties(decl).FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0)
                    ?? c.GetFields(decl).FirstOrDefault(f => f.Name == name);
            }
            if (found == null && isStatic)
            {
                found = t.GetNestedType(name, BindingFlags.Public);
            }
            lock (memberCache)
            {
                memberCache[key] = found;
            }
            return found;
        }

        static MethodGroup MakeGroup(Type t, string name, MethodBase[] methods, bool instance)
        {
            return new MethodGroup
            {
                Name = name,
                Type = t,
                Methods = methods,
                Params = methods.Select(m => m.GetParameters()).ToArray(),
                IsInstance = instance,
            };
        }

        static bool IsParams(ParameterInfo p) => p.ParameterType.IsArray && p.IsDefined(typeof(ParamArrayAttribute), false);

        static bool IsOut(ParameterInfo p) => p.IsOut && !p.IsIn && p.ParameterType.IsByRef;

        // Total score of the Lua arguments from argBase to the top for these parameters, -1 if they do not fit.
        int ScoreCall(IntPtr L, ParameterInfo[] ps, int argBase, int top)
        {
            int total = 1, idx = argBase;
            for (int i = 0; i < ps.Length; i++)
            {
                ParameterInfo p = ps[i];
                if (IsOut(p))
                {
                    continue;
                }
                if (i == ps.Length - 1 && IsParams(p) && !(idx == top && Score(L, idx, p.ParameterType) > 1))
                {
                    Type et = p.ParameterType.GetElementType();
                    for (; idx <= top; idx++)
                    {
                        int s = Score(L, idx, et);
                        if (s == 0)
                        {
                            return -1;
                        }
                        total += s;
                    }
                    return total;
                }
                if (idx > top)
                {
                    if (!p.IsOptional)
                    {
                        return -1;
                    }
                    continue;
                }
                int sc = Score(L, idx++, p.ParameterType);
                if (sc == 0)
                {
                    return -1;
                }
                total += sc;
            }
            return idx > top ? total : -1;
        }

        object[] BuildArgs(IntPtr L, ParameterInfo[] ps, int argBase, int top)
        {
            var args = new object[ps.Length];
            int idx = argBase;
            for (int i = 0; i < ps.Length; i++)
            {
                ParameterInfo p = ps[i];
                Type pt = p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType;
                if (IsOut(p))
                {
                    args[i] = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                }
                else if (i == ps.Length - 1 && IsParams(p) && !(idx == top && Score(L, idx, pt) > 1))
                {
                    Type et = pt.GetElementType();
                    Array arr = Array.CreateInstance(et, Math.Max(0, top - idx + 1));
                    for (int k = 0; idx <= top; k++, idx++)
                    {
                        arr.SetValue(GetObject(L, idx, et), k);
                    }
                    args[i] = arr;
                }
                else if (idx <= top)
                {
                    args[i] = GetObject(L, idx++, pt);
                }
                else
                {
                    args[i] = p.HasDefaultValue ? p.DefaultValue : (pt.IsValueType ? Activator.CreateInstance(pt) : null);
                }
            }
            return args;
        }

        // Calls the best overload of g with the Lua arguments from argBase; pushes the result and
        // out/ref values.
        int CallGroup(IntPtr L, MethodGroup g, int argBase, object target)
        {
            int top = Native.lua_gettop(L);
            int best = -1, bestScore = -1;
            // Unlike xLua, which calls the first overload whose argument check passes, this scores
            // every overload and calls the highest-scoring one. On a tie the earlier overload
            // wins, because only a strictly higher score replaces it.
            for (int i = 0; i < g.Methods.Length; i++)
            {
                int s = ScoreCall(L, g.Params[i], argBase, top);
                if (s > bestScore)
                {
                    best = i;
                    bestScore = s;
                }
            }
            if (best < 0)
            {
                return Lua.luaL_error(L, "invalid arguments to " + TypeName(g.Type) + "." + g.Name + "!");
            }
            MethodBase mb = g.Methods[best];
            ParameterInfo[] ps = g.Params[best];
            object[] args = BuildArgs(L, ps, argBase, top);
            object ret = mb is ConstructorInfo ci ? ci.Invoke(args) : mb.Invoke(target, args);
            int n = 0;
            if (mb is ConstructorInfo || ((MethodInfo)mb).ReturnType != typeof(void))
            {
                Push(L, ret);
                n++;
            }
            for (int i = 0; i < ps.Length; i++)
            {
                if (ps[i].ParameterType.IsByRef)
                {
                    Push(L, args[i]);
                    n++;
                }
            }
            return n;
        }

        lua_CSFunction MethodFunction(MethodGroup g)
        {
            if (!g.IsInstance)
            {
                return L => CallGroup(L, g, 1, null);
            }
            return L =>
            {
                object self = FastGetCSObj(L, 1);
                if (self == null || !g.Type.IsInstanceOfType(self))
                {
                    return Lua.luaL_error(L, "invalid arguments to " + TypeName(g.Type) + "." + g.Name + "! (call it with ':')");
                }
                return CallGroup(L, g, 2, self);
            };
        }

        static object GetValue(MemberInfo m, object target) => m is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)m).GetValue(target);

        static Type MemberType(MemberInfo m) => m is PropertyInfo p ? p.PropertyType : ((FieldInfo)m).FieldType;

        static bool CanRead(MemberInfo m) => m is FieldInfo || (m is PropertyInfo p && p.GetGetMethod() != null);

        static bool CanWrite(MemberInfo m) => m is FieldInfo f ? !f.IsInitOnly && !f.IsLiteral : ((PropertyInfo)m).GetSetMethod() != null;

        void SetValue(IntPtr L, MemberInfo m, object target, int valueIdx)
        {
            Type t = MemberType(m);
            if (Score(L, valueIdx, t) == 0)
            {
                throw new InvalidCastException("invalid value (" + LuaTypeName(L, valueIdx) + ") for " + TypeName(m.DeclaringType) + "." + m.Name);
            }
            object v = GetObject(L, valueIdx, t);
            if (m is PropertyInfo p)
            {
                p.SetValue(target, v);
            }
            else
            {
                ((FieldInfo)m).SetValue(target, v);
            }
        }

        // Stores the function on top of the stack as key `name` of table `field` ("__methods",
        // "__getters", "__setters") in the metatable of the value at index 1; leaves the function.
        static void CacheInMeta(IntPtr L, string field, string name)
        {
            if (Native.lua_getmetatable(L, 1) == 0)
            {
                return;
            }
            Native.RawGetString(L, -1, field);
            if (Native.lua_type(L, -1) == (int)LuaTypes.LUA_TTABLE)
            {
                Lua.lua_pushstring(L, name);
                Native.lua_pushvalue(L, -4);
                Native.lua_rawset(L, -3);
            }
            Native.Pop(L, 2);
        }

        // ---- fallbacks called from the bootstrap's __index/__newindex/__call --------------------

        // (obj, key): an instance member the metatable does not hold yet.
        internal int FbIndex(IntPtr L)
        {
            object obj = FastGetCSObj(L, 1);
            if (obj == null)
            {
                return Lua.luaL_error(L, "invalid object (already released?)");
            }
            if (Native.lua_type(L, 2) == (int)LuaTypes.LUA_TNUMBER && obj is IList list)
            {
                Push(L, list[Lua.xlua_tointeger(L, 2)]);
                return 1;
            }
            if (Native.lua_type(L, 2) != (int)LuaTypes.LUA_TSTRING)
            {
                Native.lua_pushnil(L);
                return 1;
            }
            string name = Lua.lua_tostring(L, 2);
            switch (FindMember(obj.GetType(), name, false))
            {
                case MethodGroup g:
                    PushFunction(L, MethodFunction(g));
                    CacheInMeta(L, "__methods", name);
                    return 1;
                case MemberInfo m when CanRead(m):
                    PushFunction(L, L2 =>
                    {
                        Push(L2, GetValue(m, FastGetCSObj(L2, 1)));
                        return 1;
                    });
                    CacheInMeta(L, "__getters", name);
                    Native.Pop(L, 1);
                    Push(L, GetValue(m, obj));
                    return 1;
            }
            // A method only the nearest wrapped base type's wrapper registers (e.g. UIExtFun's
            // AddOn* on an EventTrigger subclass), as xLua's base-type lookup finds it.
            for (Type b = obj.GetType().BaseType; b != null; b = b.BaseType)
            {
                if (!wrapped.Contains(b))
                {
                    continue;
                }
                PushTypeMeta(L, b);
                Native.RawGetString(L, -1, "__methods");
                Native.RawGetString(L, -1, name);
                if (Native.lua_type(L, -1) != (int)LuaTypes.LUA_TNIL)
                {
                    CacheInMeta(L, "__methods", name);
                    return 1;
                }
                Native.Pop(L, 3);
                break;
            }
            Native.lua_pushnil(L);
            return 1;
        }

        // (obj, key, value)
        internal int FbNewIndex(IntPtr L)
        {
            object obj = FastGetCSObj(L, 1);
            if (obj == null)
            {
                return Lua.luaL_error(L, "invalid object (already released?)");
            }
            if (Native.lua_type(L, 2) == (int)LuaTypes.LUA_TNUMBER && obj is IList list)
            {
                Type et = obj.GetType().IsArray ? obj.GetType().GetElementType() : (ListElement(obj.GetType()) ?? typeof(object));
                list[Lua.xlua_tointeger(L, 2)] = GetObject(L, 3, et);
                return 0;
            }
            string name = Native.lua_type(L, 2) == (int)LuaTypes.LUA_TSTRING ? Lua.lua_tostring(L, 2) : null;
            if (name != null && FindMember(obj.GetType(), name, false) is MemberInfo m && !(m is Type) && CanWrite(m))
            {
                PushFunction(L, L2 =>
                {
                    SetValue(L2, m, FastGetCSObj(L2, 1), 2);
                    return 0;
                });
                CacheInMeta(L, "__setters", name);
                Native.Pop(L, 1);
                SetValue(L, m, obj, 3);
                return 0;
            }
            return Lua.luaL_error(L, "no such member to set: " + TypeName(obj.GetType()) + "." + name);
        }

        // (cls, key): a static member, nested type or enum value not in the class table yet.
        internal int FbClsIndex(IntPtr L)
        {
            if (!IsClassTable(L, 1, out Type t) || Native.lua_type(L, 2) != (int)LuaTypes.LUA_TSTRING)
            {
                Native.lua_pushnil(L);
                return 1;
            }
            string name = Lua.lua_tostring(L, 2);
            switch (FindMember(t, name, true))
            {
                case MethodGroup g:
                    PushFunction(L, MethodFunction(g));
                    RawSetTop(L, name);
                    return 1;
                case Type nested:
                    PushClassTable(L, nested);
                    RawSetTop(L, name);
                    return 1;
                case FieldInfo f when f.IsLiteral || (f.IsInitOnly && f.FieldType.IsEnum):
                    Push(L, f.GetValue(null));
                    RawSetTop(L, name);
                    return 1;
                case MemberInfo m when CanRead(m):
                    PushFunction(L, L2 =>
                    {
                        Push(L2, GetValue(m, null));
                        return 1;
                    });
                    CacheInMeta(L, "__getters", name);
                    Native.Pop(L, 1);
                    Push(L, GetValue(m, null));
                    return 1;
            }
            Native.lua_pushnil(L);
            return 1;
        }

        // rawset(cls at 1, name, value on top); leaves the value.
        static void RawSetTop(IntPtr L, string name)
        {
            Lua.lua_pushstring(L, name);
            Native.lua_pushvalue(L, -2);
            Native.lua_rawset(L, 1);
        }

        // (cls, key, value)
        internal int FbClsNewIndex(IntPtr L)
        {
            string name = Native.lua_type(L, 2) == (int)LuaTypes.LUA_TSTRING ? Lua.lua_tostring(L, 2) : null;
            if (IsClassTable(L, 1, out Type t) && name != null && FindMember(t, name, true) is MemberInfo m && !(m is Type) && CanWrite(m))
            {
                PushFunction(L, L2 =>
                {
                    SetValue(L2, m, null, 1);
                    return 0;
                });
                CacheInMeta(L, "__setters", name);
                Native.Pop(L, 1);
                SetValue(L, m, null, 3);
                return 0;
            }
            return Lua.luaL_error(L, "no such static member to set: " + (t == null ? "?" : TypeName(t)) + "." + name);
        }

        // (cls, args...): constructor by reflection.
        internal int FbCtor(IntPtr L)
        {
            if (!IsClassTable(L, 1, out Type t))
            {
                return Lua.luaL_error(L, "invalid constructor call");
            }
            int top = Native.lua_gettop(L);
            if (t.IsValueType && top == 1)
            {
                Push(L, Activator.CreateInstance(t));
                return 1;
            }
            ConstructorInfo[] ctors = t.IsAbstract ? new ConstructorInfo[0] : t.GetConstructors();
            if (ctors.Length == 0)
            {
                return Lua.luaL_error(L, TypeName(t) + " does not have a constructor!");
            }
            var g = MakeGroup(t, "constructor", ctors, false);
            int n = CallGroup(L, g, 2, null);
            if (pendingError != null)
            {
                pendingError = "invalid arguments to " + TypeName(t) + " constructor!";
            }
            return n;
        }

        // (obj, args...): calling a C# delegate held in Lua.
        internal int FbCall(IntPtr L)
        {
            if (!(FastGetCSObj(L, 1) is Delegate d))
            {
                return Lua.luaL_error(L, "attempt to call a C# object that is not a delegate");
            }
            MethodInfo inv = d.GetType().GetMethod("Invoke");
            var g = MakeGroup(d.GetType(), "Invoke", new MethodBase[] { inv }, true);
            return CallGroup(L, g, 2, d);
        }

        // (fqn): the class table of the type with that full name, or nil.
        internal int ImportType(IntPtr L)
        {
            Type t = LuaEnv.FindType(Lua.lua_tostring(L, 1));
            if (t == null)
            {
                Native.lua_pushnil(L);
            }
            else
            {
                PushClassTable(L, t);
            }
            return 1;
        }
    }
}
