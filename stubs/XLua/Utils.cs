// Stand-in for xLua's Utils: the register calls the generated wrappers use to build a type's
// instance metatable (methods, getters, setters) and its class table (statics, constructor).
// Stack layout as in xLua: Begin*Register pushes four tables, RegisterFunc stores into one of them
// by its (negative) index, End*Register finishes and pops them.
using System;
using XLua.LuaDLL;

namespace XLua
{
    public static class Utils
    {
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;

        public const int CLS_IDX = -4;
        public const int CLS_GETTER_IDX = -2;
        public const int CLS_SETTER_IDX = -1;

        /// <summary>
        /// Unlike xLua, which reuses the type's registered metatable, this always creates a new one
        /// and ignores type and type_id.
        /// </summary>
        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count,
            int getter_count, int setter_count, int type_id = -1)
        {
            Native.lua_checkstack(L, 8);
            Native.lua_createtable(L, 0, meta_count + 8);
            Native.lua_createtable(L, 0, method_count);
            Native.lua_createtable(L, 0, getter_count);
            Native.lua_createtable(L, 0, setter_count);
        }

        /// <summary>
        /// Ignores the indexer, base-type and array arguments, from which xLua builds __index and
        /// __newindex.
        /// </summary>
        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, lua_CSFunction csIndexer,
            lua_CSFunction csNewIndexer, Type base_type, lua_CSFunction arrayIndexer, lua_CSFunction arrayNewIndexer)
        {
            translator.FinishRegister(L, type, false);
        }

        public static void BeginClassRegister(Type type, IntPtr L, lua_CSFunction creator, int class_field_count,
            int static_getter_count, int static_setter_count)
        {
            ObjectTranslator tr = ObjectTranslatorPool.Instance.Find(L);
            Native.lua_checkstack(L, 10);
            Native.lua_createtable(L, 0, class_field_count + 1);
            Lua.lua_pushstring(L, "UnderlyingSystemType");
            tr.Push(L, type);
            Native.lua_rawset(L, -3);
            Native.lua_createtable(L, 0, 4);
            if (creator != null)
            {
                Lua.lua_pushstring(L, "__call");
                tr.PushFunction(L, creator);
                Native.lua_rawset(L, -3);
            }
            Native.lua_createtable(L, 0, static_getter_count);
            Native.lua_createtable(L, 0, static_setter_count);
        }

        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            translator.FinishRegister(L, type, true);
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, lua_CSFunction func)
        {
            ObjectTranslator tr = ObjectTranslatorPool.Instance.Find(L);
            idx = Native.lua_absindex(L, idx);
            Lua.lua_pushstring(L, name);
            tr.PushFunction(L, func);
            Native.lua_rawset(L, idx);
        }
    }
}
