// Stand-in for xLua's LuaDLL: the Lua C API the generated wrappers call, over the Lua 5.4
// native library shipped with KeraLua (liblua54). Also LuaTypes and MonoPInvokeCallbackAttribute.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace XLua
{
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type t)
        {
        }
    }
}

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);

    // The xLua-shaped API. luaL_error does not raise: it records the message and the dispatcher
    // that called the C# function hands it to Lua, where the Lua-side wrapper raises it.
    public static class Lua
    {
        public const int LUA_REGISTRYINDEX = -1001000;
        public const int LUA_MULTRET = -1;

        public static int luaL_error(IntPtr L, string message)
        {
            // xLua's luaL_error always ends in a Lua error. Here, when no translator is registered
            // for L, the message is dropped and nothing is raised, so the caller just goes on with
            // the 0 returned below.
            ObjectTranslator tr = ObjectTranslatorPool.Instance.Find(L);
            if (tr != null)
            {
                tr.pendingError = message ?? "error";
            }
            return 0;
        }

        public static int lua_gettop(IntPtr L) => Native.lua_gettop(L);

        public static LuaTypes lua_type(IntPtr L, int index) => (LuaTypes)Native.lua_type(L, index);

        public static bool lua_isnil(IntPtr L, int index) => Native.lua_type(L, index) == 0;

        public static bool lua_toboolean(IntPtr L, int index) => Native.lua_toboolean(L, index) != 0;

        public static string lua_tostring(IntPtr L, int index)
        {
            IntPtr p = Native.lua_tolstring(L, index, out UIntPtr len);
            if (p == IntPtr.Zero)
            {
                return null;
            }
            return Marshal.PtrToStringUTF8(p, (int)len);
        }

        public static double lua_tonumber(IntPtr L, int index) => Native.lua_tonumberx(L, index, IntPtr.Zero);

        /// <summary>
        /// This differs from xLua, whose xlua_tointeger goes through lua_tointeger and gives 0 for
        /// a number with a fraction. Here a non-integer falls back to lua_tonumberx and is
        /// truncated: 2.5 gives 2 and -2.5 gives -2, while a value that is no number at all gives
        /// 0.
        /// </summary>
        public static int xlua_tointeger(IntPtr L, int index)
        {
            long v = Native.lua_tointegerx(L, index, out int isnum);
            return (int)(isnum != 0 ? v : (long)Native.lua_tonumberx(L, index, IntPtr.Zero));
        }

        public static IntPtr lua_touserdata(IntPtr L, int index) => Native.lua_touserdata(L, index);

        public static void lua_pushboolean(IntPtr L, bool value) => Native.lua_pushboolean(L, value ? 1 : 0);

        public static void lua_pushstring(IntPtr L, string str)
        {
            if (str == null)
            {
                Native.lua_pushnil(L);
                return;
            }
            byte[] b = Encoding.UTF8.GetBytes(str);
            Native.lua_pushlstring(L, b, (UIntPtr)b.Length);
        }

        public static void lua_pushlightuserdata(IntPtr L, IntPtr udata) => Native.lua_pushlightuserdata(L, udata);

        public static int lua_upvalueindex(int i) => LUA_REGISTRYINDEX - i;
    }

    // Raw entry points of liblua54 (the native library of the KeraLua package). Only functions that
    // cannot raise a Lua error are called from inside C# callbacks.
    internal static class Native
    {
        const string Lib = "lua54";

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr luaL_newstate();
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern void luaL_openlibs(IntPtr L);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_close(IntPtr L);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_gettop(IntPtr L);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_settop(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_absindex(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_rotate(IntPtr L, int idx, int n);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_checkstack(IntPtr L, int n);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_type(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_isinteger(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_toboolean(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_tolstring(IntPtr L, int idx, out UIntPtr len);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern double lua_tonumberx(IntPtr L, int idx, IntPtr isnum);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern long lua_tointegerx(IntPtr L, int idx, out int isnum);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_touserdata(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_tothread(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_topointer(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern UIntPtr lua_rawlen(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushnil(IntPtr L);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushboolean(IntPtr L, int b);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushinteger(IntPtr L, long n);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushnumber(IntPtr L, double n);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_pushlstring(IntPtr L, byte[] s, UIntPtr len);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushlightuserdata(IntPtr L, IntPtr p);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushvalue(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_createtable(IntPtr L, int narr, int nrec);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_newuserdatauv(IntPtr L, UIntPtr size, int nuv);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_getmetatable(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_setmetatable(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_rawget(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_rawset(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_rawgeti(IntPtr L, int idx, long n);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_rawseti(IntPtr L, int idx, long n);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int errfunc, IntPtr ctx, IntPtr k);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern int luaL_loadbufferx(IntPtr L, byte[] buff, UIntPtr sz, string name, string mode);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern int luaL_ref(IntPtr L, int t);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] internal static extern void luaL_unref(IntPtr L, int t, int r);

        internal static void Pop(IntPtr L, int n) => lua_settop(L, -n - 1);

        internal static int PCall(IntPtr L, int nargs, int nresults, int errfunc) => lua_pcallk(L, nargs, nresults, errfunc, IntPtr.Zero, IntPtr.Zero);

        internal static void RawGetString(IntPtr L, int tableIdx, string key)
        {
            tableIdx = lua_absindex(L, tableIdx);
            Lua.lua_pushstring(L, key);
            lua_rawget(L, tableIdx);
        }
    }
}
