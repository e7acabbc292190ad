// Stand-in for xLua's LuaEnv: a real Lua 5.4 state (KeraLua's native library) with the standard
// libraries, the translator, the global CS table (types by full name: through their generated
// wrapper when one is registered, else by reflection), typeof, print to Debug.Log, and the
// generated registrar hook (AddIniter / DelayWrapLoader).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using XLua.LuaDLL;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        const int REG = Lua.LUA_REGISTRYINDEX;
        const string RegistrarName = "XLua.CSObjectWrap.XLua_Gen_Initer_Register__";

        static readonly List<Action<LuaEnv, ObjectTranslator>> initers = new List<Action<LuaEnv, ObjectTranslator>>();
        static readonly HashSet<string> scannedAssemblies = new HashSet<string>();
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static bool registrarRun;

        internal IntPtr rawL;
        internal ObjectTranslator translator;

        public LuaTable Global { get; }

        // The Lua side of the binding. `chk` turns the (sentinel, message) pair a C# function returns
        // on failure into a Lua error raised from Lua, so no error long-jumps through managed frames.
        const string Bootstrap = @"
local E, fb_index, fb_newindex, fb_cls_index, fb_cls_newindex, fb_ctor, fb_call, import_type, gc, eq, tostr, log = ...
local error, select, rawget, rawset, setmetatable, tostring, concat = error, select, rawget, rawset, setmetatable, tostring, table.concat
local function chk(...)
    if ... == E then error((select(2, ...)), 2) end
    return ...
end
local function wrap(f) return function(...) return chk(f(...)) end end
fb_index, fb_newindex, fb_cls_index, fb_cls_newindex = wrap(fb_index), wrap(fb_newindex), wrap(fb_cls_index), wrap(fb_cls_newindex)
fb_ctor, fb_call, import_type, log = wrap(fb_ctor), wrap(fb_call), wrap(import_type), wrap(log)
local function obj_meta(mt, methods, getters, setters)
    mt.__methods, mt.__getters, mt.__setters = methods, getters, setters
    mt.__index = function(o, k)
        local f = methods[k]
        if f ~= nil then return f end
        f = getters[k]
        if f ~= nil then return f(o) end
        return fb_index(o, k)
    end
    mt.__newindex = function(o, k, v)
        local f = setters[k]
        if f ~= nil then return f(o, v) end
        return fb_newindex(o, k, v)
    end
    mt.__gc = gc
    mt.__eq = mt.__eq or eq
    mt.__tostring = mt.__tostring or tostr
    mt.__call = mt.__call or fb_call
end
local function cls_meta(cls, mt, getters, setters)
    mt.__getters, mt.__setters = getters, setters
    mt.__index = function(c, k)
        local f = getters[k]
        if f ~= nil then return f() end
        return fb_cls_index(c, k)
    end
    mt.__newindex = function(c, k, v)
        local f = setters[k]
        if f ~= nil then return f(v) end
        return fb_cls_newindex(c, k, v)
    end
    mt.__call = mt.__call or fb_ctor
    mt.__tostring = mt.__tostring or function(c) return 'class ' .. tostring(rawget(c, 'UnderlyingSystemType')) end
    setmetatable(cls, mt)
end
local nsmt = {}
function nsmt.__index(self, key)
    local fqn = rawget(self, '.fqn')
    fqn = (fqn and (fqn .. '.') or '') .. tostring(key)
    local obj = import_type(fqn)
    if obj == nil then obj = setmetatable({ ['.fqn'] = fqn }, nsmt) end
    rawset(self, key, obj)
    return obj
end
CS = setmetatable({}, nsmt)
function typeof(cls) return rawget(cls, 'UnderlyingSystemType') end
function print(...)
    local t = {}
    for i = 1, select('#', ...) do t[i] = tostring((select(i, ...))) end
    log(concat(t, '\t'))
end
local cache = setmetatable({}, { __mode = 'v' })
local function set(t, k, v) t[k] = v end
return wrap, obj_meta, cls_meta, cache, set, debug.traceback
";

        public LuaEnv()
        {
            PrepareAssemblies();
            rawL = Native.luaL_newstate();
            Native.luaL_openlibs(rawL);
            translator = new ObjectTranslator(rawL);
            ObjectTranslatorPool.Instance.Add(rawL, translator);
            IntPtr L = rawL;
            ObjectTranslator tr = translator;

            byte[] code = Encoding.UTF8.GetBytes(Bootstrap);
            if (Native.luaL_loadbufferx(L, code, (UIntPtr)code.Length, "=xlua_bootstrap", null) != 0)
            {
                throw new LuaException(Lua.lua_tostring(L, -1));
            }
            ObjectTranslator.PushSentinel(L);
            var fns = new lua_CSFunction[]
            {
                tr.FbIndex, tr.FbNewIndex, tr.FbClsIndex, tr.FbClsNewIndex, tr.FbCtor, tr.FbCall, tr.ImportType,
            };
            foreach (lua_CSFunction f in fns)
            {
                tr.PushRawFunction(L, f);
            }
            Native.lua_pushcclosure(L, ObjectTranslator.gcPtr, 0);
            Native.lua_pushcclosure(L, ObjectTranslator.eqPtr, 0);
            Native.lua_pushcclosure(L, ObjectTranslator.tostringPtr, 0);
            tr.PushRawFunction(L, LuaLog);
            if (Native.PCall(L, 12, 6, 0) != 0)
            {
                throw new LuaException(Lua.lua_tostring(L, -1));
            }
            tr.tracebackRef = Native.luaL_ref(L, REG);
            tr.setRef = Native.luaL_ref(L, REG);
            tr.cacheRef = Native.luaL_ref(L, REG);
            tr.clsMetaRef = Native.luaL_ref(L, REG);
            tr.objMetaRef = Native.luaL_ref(L, REG);
            tr.wrapRef = Native.luaL_ref(L, REG);

            Native.lua_rawgeti(L, REG, 2); // LUA_RIDX_GLOBALS
            Global = new LuaTable(tr, L, -1);
            Native.Pop(L, 1);

            Action<LuaEnv, ObjectTranslator>[] list;
            lock (initers)
            {
                list = initers.ToArray();
            }
            foreach (var initer in list)
            {
                initer(this, tr);
            }
        }

        public static void AddIniter(Action<LuaEnv, ObjectTranslator> initer)
        {
            lock (initers)
            {
                initers.Add(initer);
            }
        }

        /// <summary>
        /// xLua's DoString also takes a third, optional LuaTable env that the chunk runs in. This
        /// stub has no such parameter, so a call that passes an environment will not build, and
        /// every chunk runs with the global table.
        /// </summary>
        public object[] DoString(string chunk, string chunkName = "chunk")
        {
            if (translator == null || translator.disposed)
            {
                throw new ObjectDisposedException("LuaEnv");
            }
            IntPtr L = rawL;
            translator.ReleasePending();
            byte[] code = Encoding.UTF8.GetBytes(chunk ?? "");
            int top = Native.lua_gettop(L);
            try
            {
                Native.lua_rawgeti(L, REG, translator.tracebackRef);
                if (Native.luaL_loadbufferx(L, code, (UIntPtr)code.Length, chunkName, null) != 0)
                {
                    throw new LuaException(ObjectTranslator.ErrorText(L, -1));
                }
                if (Native.PCall(L, 0, Lua.LUA_MULTRET, top + 1) != 0)
                {
                    throw new LuaException(ObjectTranslator.ErrorText(L, -1));
                }
                int n = Native.lua_gettop(L) - top - 1;
                if (n == 0)
                {
                    return null;
                }
                var res = new object[n];
                for (int i = 0; i < n; i++)
                {
                    res[i] = translator.GetObject(L, top + 2 + i, typeof(object));
                }
                return res;
            }
            finally
            {
                Native.lua_settop(L, top);
            }
        }

        /// <summary>
        /// xLua's Dispose throws while Lua functions are still held as C# delegates. This stub
        /// closes the state regardless of any live DelegateBridge or LuaTable, and their finalizers
        /// still queue their references on the disposed translator. A second call returns at once.
        /// </summary>
        public void Dispose()
        {
            if (translator == null || translator.disposed)
            {
                return;
            }
            Native.lua_close(rawL);
            translator.disposed = true;
            ObjectTranslatorPool.Instance.Remove(rawL);
            rawL = IntPtr.Zero;
        }

        // (msg)
        int LuaLog(IntPtr L)
        {
            UnityEngine.Debug.Log("LUA: " + Lua.lua_tostring(L, 1));
            return 0;
        }

        // ---- types by name ----------------------------------------------------------------------

        static bool IsFramework(string name) => name.StartsWith("System", StringComparison.Ordinal) || name.StartsWith("Microsoft.", StringComparison.Ordinal)
            || name == "mscorlib" || name == "netstandard" || name.StartsWith("xunit", StringComparison.Ordinal);

        // Loads the assemblies the program references (the game's may not be loaded yet) and runs the
        // generated registrar's static constructor, which adds its initer.
        static void PrepareAssemblies()
        {
            lock (scannedAssemblies)
            {
                var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
                Assembly entry = Assembly.GetEntryAssembly();
                if (entry != null)
                {
                    queue.Enqueue(entry);
                }
                // The program's own assemblies beside it, which the host may not reference by use.
                foreach (string path in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try
                    {
                        AssemblyName an = AssemblyName.GetAssemblyName(path);
                        if (!IsFramework(an.Name))
                        {
                            queue.Enqueue(Assembly.Load(an));
                        }
                    }
                    catch
                    {
                    }
                }
                while (queue.Count > 0)
                {
                    Assembly asm = queue.Dequeue();
                    string name = asm.GetName().Name;
                    if (asm.IsDynamic || IsFramework(name) || !scannedAssemblies.Add(asm.FullName))
                    {
                        continue;
                    }
                    foreach (AssemblyName an in asm.GetReferencedAssemblies())
                    {
                        if (!IsFramework(an.Name))
                        {
                            try
                            {
                                queue.Enqueue(Assembly.Load(an));
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                if (!registrarRun)
                {
                    foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type t = asm.IsDynamic ? null : asm.GetType(RegistrarName, false);
                        if (t != null)
                        {
                            registrarRun = true;
                            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                            break;
                        }
                    }
                }
            }
        }

        internal static Type FindType(string fullName)
        {
            if (string.IsNullOrEmpty(fullName))
            {
                return null;
            }
            lock (typeCache)
            {
                if (typeCache.TryGetValue(fullName, out Type cached))
                {
                    return cached;
                }
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = null;
                    try
                    {
                        t = asm.GetType(fullName, false);
                    }
                    catch
                    {
                    }
                    if (t != null)
                    {
                        typeCache[fullName] = t;
                        return t;
                    }
                }
            }
            return null;
        }
    }
}
