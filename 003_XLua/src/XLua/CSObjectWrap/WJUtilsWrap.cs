/*
 * Bridges Lua calls to static WJUtils methods. Each private static function here follows the Lua
 * C-function convention: it takes the raw Lua state, reads arguments from stack slots 1 to n,
 * calls the matching WJUtils overload, pushes any results and returns how many it pushed.
 * Functions with several overloads read the argument count with lua_gettop and test their branches
 * in source order, taking the first whose count and per-slot checks all pass; when none passes
 * they raise an "invalid arguments" Lua error. Unity objects, structs and delegates are converted
 * by the ObjectTranslator found for the state, while strings, numbers, booleans and pointers go
 * through LuaAPI calls directly. Any C# exception thrown inside a function is caught and turned
 * into a Lua error that carries the exception text.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    using UnityEngine;
    
    public partial class WJUtilsWrap 
    {
        /// <summary>
        /// MonoPInvokeCallback marks the method as callable from native Lua code on ahead-of-time
        /// platforms. The method picks an IsScreenPointHitGameObject overload from the argument
        /// count and Lua types. Slot 1 must be assignable to Vector3 and slot 2 to GameObject, and
        /// the later slots decide between a boolean flag and a Camera. For example, (pos, go, true)
        /// has three arguments with a boolean third slot and takes the first branch. The call (pos,
        /// go, cam) fails that boolean test and drops to the Camera branch further down.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_IsScreenPointHitGameObject_xlua_st_(System.IntPtr L)
        {
            try {
                // Looks up the ObjectTranslator tied to this Lua state. It performs the Assignable
                // checks and the conversions of Vector3, GameObject and Camera values between Lua
                // and C#.
                ObjectTranslator __gen_to_be_invoked = (ObjectTranslatorPool.Instance.Find(L));
                
                // A C function's stack starts with only its arguments, so lua_gettop is the
                // argument count. Every branch below tests it first.
                int __gen_param_count = LuaAPI.lua_gettop(L);
                
                // Three arguments, and slot 3 must be a real Lua boolean. A number or nil there
                // does not match, because the test compares the Lua type rather than truthiness.
                if(__gen_param_count == 3&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2)&&(LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 3)))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    // Vector3 is a struct, so it is filled through an out parameter rather than
                    // boxed through GetObject.
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    // The cast relies on the Assignable<GameObject> check in the branch condition
                    // having already passed for slot 2.
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    // The Lua type check above guarantees slot 3 is a boolean, so this reads its
                    // exact value.
                    bool __gen_arg3 = LuaAPI.lua_toboolean(L, 3);
                    
                    var __gen_ret = WJUtils.IsScreenPointHitGameObject( __gen_arg1, __gen_arg2, __gen_arg3 );
                    // The boolean hit result is the single value handed back to Lua, which is why
                    // the branch returns 1.
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    
                    
                    return 1;
                }
                // Two arguments with no flag. This calls the overload that takes only the point
                // and the object.
                if(__gen_param_count == 2&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    
                    var __gen_ret = WJUtils.IsScreenPointHitGameObject( __gen_arg1, __gen_arg2 );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    
                    
                    return 1;
                }
                if(__gen_param_count == 3&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2)&&(LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 3)))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    UnityEngine.RaycastHit __gen_arg3;
                    bool __gen_arg4 = LuaAPI.lua_toboolean(L, 3);
                    
                    
                    var __gen_ret = WJUtils.IsScreenPointHitGameObject( __gen_arg1, __gen_arg2, out __gen_arg3, __gen_arg4 );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    __gen_to_be_invoked.Push(L, __gen_arg3);
                    
                    
                    
                    return 2;
                }
                if(__gen_param_count == 2&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    UnityEngine.RaycastHit __gen_arg3;
                    
                    
                    var __gen_ret = WJUtils.IsScreenPointHitGameObject( __gen_arg1, __gen_arg2, out __gen_arg3 );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    __gen_to_be_invoked.Push(L, __gen_arg3);
                    
                    
                    
                    return 2;
                }
                // Three arguments where slot 3 is a Camera rather than a boolean. This is reached
                // when the boolean test of the first three-argument branch failed, so a call such
                // as (pos, go, cam) lands here.
                if(__gen_param_count == 3&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2)&& __gen_to_be_invoked.Assignable<UnityEngine.Camera>(L, 3))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    // The Camera is converted only after Assignable<Camera> succeeded for slot 3.
                    UnityEngine.Camera __gen_arg3 = (UnityEngine.Camera)__gen_to_be_invoked.GetObject(L, 3, typeof(UnityEngine.Camera));
                    
                    var __gen_ret = WJUtils.IsScreenPointHitGameObject( __gen_arg1, __gen_arg2, __gen_arg3 );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    
                    
                    return 1;
                }
                // Four arguments: point, object, Camera and a Lua boolean in slot 4. For example,
                // (pos, go, cam, false) matches here and passes false as the last parameter.
                if(__gen_param_count == 4&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2)&& __gen_to_be_invoked.Assignable<UnityEngine.Camera>(L, 3)&&(LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 4)))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    UnityEngine.Camera __gen_arg3 = (UnityEngine.Camera)__gen_to_be_invoked.GetObject(L, 3, typeof(UnityEngine.Camera));
                    // The flag sits in slot 4 here because the Camera occupies slot 3.
                    bool __gen_arg4 = LuaAPI.lua_toboolean(L, 4);
                    
                    var __gen_ret = WJUtils.IsScreenPointHitGameObject( __gen_arg1, __gen_arg2, __gen_arg3, __gen_arg4 );
                    // A single boolean goes back to Lua.
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    
                    
                    return 1;
                }
                if(__gen_param_count == 4&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2)&& __gen_to_be_invoked.Assignable<UnityEngine.Camera>(L, 3)&&(LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 4)))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    UnityEngine.Camera __gen_arg3 = (UnityEngine.Camera)__gen_to_be_invoked.GetObject(L, 3, typeof(UnityEngine.Camera));
                    UnityEngine.RaycastHit __gen_arg4;
                    bool __gen_arg5 = LuaAPI.lua_toboolean(L, 4);
                    
                    
                    var __gen_ret = WJUtils.IsScreenPointHitGameObject( __gen_arg1, __gen_arg2, __gen_arg3, out __gen_arg4, __gen_arg5 );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    __gen_to_be_invoked.Push(L, __gen_arg4);
                    
                    
                    
                    
                    return 2;
                }
                if(__gen_param_count == 3&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2)&& __gen_to_be_invoked.Assignable<UnityEngine.Camera>(L, 3))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    UnityEngine.Camera __gen_arg3 = (UnityEngine.Camera)__gen_to_be_invoked.GetObject(L, 3, typeof(UnityEngine.Camera));
                    UnityEngine.RaycastHit __gen_arg4;
                    
                    var __gen_ret = WJUtils.IsScreenPointHitGameObject( __gen_arg1, __gen_arg2, __gen_arg3, out __gen_arg4 );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    __gen_to_be_invoked.Push(L, __gen_arg4);
                    
                    
                    
                    
                    return 2;
                }
                
            } catch(System.Exception __gen_e) {
                // Any exception from argument conversion or from the WJUtils call becomes a Lua
                // error. Its message is "c# exception:" followed by the exception's string form,
                // so Lua sees the type, message and stack trace instead of the host crashing.
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            // Reached only when no branch matched. Examples are two arguments with a number in
            // slot 2, or five arguments.
            return LuaAPI.luaL_error(L, "invalid arguments to WJUtils.IsScreenPointHitGameObject!");
            
        }
        
        /// <summary>
        /// Dispatches IsWorldPointHitGameObject with the same argument checks and the same branch
        /// order as the screen-point function above. Slot 1 is still read as a Vector3, and slots 3
        /// and 4 choose between a boolean flag and a Camera. The result is the boolean the WJUtils
        /// call returns.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_IsWorldPointHitGameObject_xlua_st_(System.IntPtr L)
        {
            try {
                // Translator for this state, used for the Vector3, GameObject and Camera
                // conversions below.
                ObjectTranslator __gen_to_be_invoked = (ObjectTranslatorPool.Instance.Find(L));
                
                int __gen_param_count = LuaAPI.lua_gettop(L);
                
                // Three arguments with a Lua boolean in slot 3. A Camera in slot 3 fails here and
                // is caught by the Camera branch later.
                if(__gen_param_count == 3&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2)&&(LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 3)))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    bool __gen_arg3 = LuaAPI.lua_toboolean(L, 3);
                    
                    // Passes the world-space point, the target object and the flag straight
                    // through.
                    var __gen_ret = WJUtils.IsWorldPointHitGameObject( __gen_arg1, __gen_arg2, __gen_arg3 );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    
                    
                    return 1;
                }
                // Two arguments, the point and the object only.
                if(__gen_param_count == 2&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    
                    var __gen_ret = WJUtils.IsWorldPointHitGameObject( __gen_arg1, __gen_arg2 );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    
                    
                    return 1;
                }
                if(__gen_param_count == 3&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2)&&(LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 3)))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    UnityEngine.RaycastHit __gen_arg3;
                    bool __gen_arg4 = LuaAPI.lua_toboolean(L, 3);
                    
                    
                    var __gen_ret = WJUtils.IsWorldPointHitGameObject( __gen_arg1, __gen_arg2, out __gen_arg3, __gen_arg4 );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    __gen_to_be_invoked.Push(L, __gen_arg3);
                    
                    
                    
                    return 2;
                }
                if(__gen_param_count == 2&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    UnityEngine.RaycastHit __gen_arg3;
                    
                    
                    var __gen_ret = WJUtils.IsWorldPointHitGameObject( __gen_arg1, __gen_arg2, out __gen_arg3 );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    __gen_to_be_invoked.Push(L, __gen_arg3);
                    
                    
                    
                    return 2;
                }
                // Three arguments with a Camera in slot 3, reached after the boolean form above
                // did not match.
                if(__gen_param_count == 3&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2)&& __gen_to_be_invoked.Assignable<UnityEngine.Camera>(L, 3))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    UnityEngine.Camera __gen_arg3 = (UnityEngine.Camera)__gen_to_be_invoked.GetObject(L, 3, typeof(UnityEngine.Camera));
                    
                    var __gen_ret = WJUtils.IsWorldPointHitGameObject( __gen_arg1, __gen_arg2, __gen_arg3 );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    
                    
                    return 1;
                }
                // Four arguments: point, object, Camera and a boolean flag in slot 4.
                if(__gen_param_count == 4&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2)&& __gen_to_be_invoked.Assignable<UnityEngine.Camera>(L, 3)&&(LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 4)))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    UnityEngine.Camera __gen_arg3 = (UnityEngine.Camera)__gen_to_be_invoked.GetObject(L, 3, typeof(UnityEngine.Camera));
                    bool __gen_arg4 = LuaAPI.lua_toboolean(L, 4);
                    
                    var __gen_ret = WJUtils.IsWorldPointHitGameObject( __gen_arg1, __gen_arg2, __gen_arg3, __gen_arg4 );
                    // The one boolean result is left on the stack for Lua.
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    
                    
                    return 1;
                }
                if(__gen_param_count == 4&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2)&& __gen_to_be_invoked.Assignable<UnityEngine.Camera>(L, 3)&&(LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 4)))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    UnityEngine.Camera __gen_arg3 = (UnityEngine.Camera)__gen_to_be_invoked.GetObject(L, 3, typeof(UnityEngine.Camera));
                    UnityEngine.RaycastHit __gen_arg4;
                    bool __gen_arg5 = LuaAPI.lua_toboolean(L, 4);
                    
                    
                    var __gen_ret = WJUtils.IsWorldPointHitGameObject( __gen_arg1, __gen_arg2, __gen_arg3, out __gen_arg4, __gen_arg5 );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    __gen_to_be_invoked.Push(L, __gen_arg4);
                    
                    
                    
                    
                    return 2;
                }
                if(__gen_param_count == 3&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2)&& __gen_to_be_invoked.Assignable<UnityEngine.Camera>(L, 3))
                {
                    UnityEngine.Vector3 __gen_arg1;
                    __gen_to_be_invoked.Get(L, 1, out __gen_arg1);
                    UnityEngine.GameObject __gen_arg2 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    UnityEngine.Camera __gen_arg3 = (UnityEngine.Camera)__gen_to_be_invoked.GetObject(L, 3, typeof(UnityEngine.Camera));
                    UnityEngine.RaycastHit __gen_arg4;
                    
                    var __gen_ret = WJUtils.IsWorldPointHitGameObject( __gen_arg1, __gen_arg2, __gen_arg3, out __gen_arg4 );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                        
                    __gen_to_be_invoked.Push(L, __gen_arg4);
                    
                    
                    
                    
                    return 2;
                }
                
            } catch(System.Exception __gen_e) {
                // Exceptions are reported to Lua with the same "c# exception:" prefix as the other
                // functions.
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            // No count-and-type combination matched, for example a single argument or a string in
            // slot 1 that is not assignable to Vector3.
            return LuaAPI.luaL_error(L, "invalid arguments to WJUtils.IsWorldPointHitGameObject!");
            
        }
        
        /// <summary>
        /// Has a single signature, so nothing checks the count or the types before slot 1 is
        /// converted to a GameObject and slot 2 is read as a string. A wrong value type surfaces
        /// through the conversion or through the WJUtils call.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_FindGameObjectByName_xlua_st_(System.IntPtr L)
        {
            try {
                ObjectTranslator __gen_to_be_invoked = (ObjectTranslatorPool.Instance.Find(L));
                
                
                {
                    // Slot 1 is converted and cast without an Assignable check first.
                    UnityEngine.GameObject __gen_arg0 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 1, typeof(UnityEngine.GameObject));
                    // lua_tostring reads slot 2 as the name passed to the search.
                    string __gen_arg1 = LuaAPI.lua_tostring(L, 2);
                    
                    var __gen_ret = WJUtils.FindGameObjectByName( __gen_arg0, __gen_arg1 );
                    // Whatever GameObject the search returns is pushed through the translator as
                    // the single result.
                    __gen_to_be_invoked.Push(L, __gen_ret);
                        
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
        }
        
        /// <summary>
        /// Same shape as FindGameObjectByName: one signature, no count or type checks, a GameObject
        /// from slot 1 and a name from slot 2. It calls FindGameObjectByNameInAllChildren instead.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_FindGameObjectByNameInAllChildren_xlua_st_(System.IntPtr L)
        {
            try {
                ObjectTranslator __gen_to_be_invoked = (ObjectTranslatorPool.Instance.Find(L));
                
                
                {
                    UnityEngine.GameObject __gen_arg0 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 1, typeof(UnityEngine.GameObject));
                    string __gen_arg1 = LuaAPI.lua_tostring(L, 2);
                    
                    // The returned GameObject is pushed back as the one result.
                    var __gen_ret = WJUtils.FindGameObjectByNameInAllChildren( __gen_arg0, __gen_arg1 );
                    __gen_to_be_invoked.Push(L, __gen_ret);
                        
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
        }
        
        /// <summary>
        /// Chooses among three InstantiatePrefab overloads purely by argument count (1, 2 or 4),
        /// each also type-checking its slots. Three arguments never match and end in the
        /// invalid-arguments error.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_InstantiatePrefab_xlua_st_(System.IntPtr L)
        {
            try {
                ObjectTranslator __gen_to_be_invoked = (ObjectTranslatorPool.Instance.Find(L));
                
                int __gen_param_count = LuaAPI.lua_gettop(L);
                
                // Slot 1 may be nil as well as a string, so a nil path still matches and is passed
                // on to WJUtils rather than rejected here.
                if(__gen_param_count == 1&&( LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING))
                {
                    string __gen_arg0 = LuaAPI.lua_tostring(L, 1);
                    
                    // The instantiated object is pushed through the translator as the single
                    // result.
                    var __gen_ret = WJUtils.InstantiatePrefab( __gen_arg0 );
                    __gen_to_be_invoked.Push(L, __gen_ret);
                        
                    
                    
                    return 1;
                }
                // Two arguments: the prefab path plus a GameObject, which must pass Assignable
                // before it is cast.
                if(__gen_param_count == 2&&( LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2))
                {
                    string __gen_arg0 = LuaAPI.lua_tostring(L, 1);
                    UnityEngine.GameObject __gen_arg1 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    
                    var __gen_ret = WJUtils.InstantiatePrefab( __gen_arg0, __gen_arg1 );
                    __gen_to_be_invoked.Push(L, __gen_ret);
                        
                    
                    
                    
                    return 1;
                }
                // Four arguments in a fixed order: path, Vector3 position, Quaternion rotation,
                // then GameObject.
                if(__gen_param_count == 4&&( LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING)&& __gen_to_be_invoked.Assignable<UnityEngine.Vector3>(L, 2)&& __gen_to_be_invoked.Assignable<UnityEngine.Quaternion>(L, 3)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 4))
                {
                    string __gen_arg0 = LuaAPI.lua_tostring(L, 1);
                    UnityEngine.Vector3 __gen_arg1;
                    // Vector3 and Quaternion are structs and are filled through out parameters, in
                    // slot order 2 then 3.
                    __gen_to_be_invoked.Get(L, 2, out __gen_arg1);
                    UnityEngine.Quaternion __gen_arg2;
                    __gen_to_be_invoked.Get(L, 3, out __gen_arg2);
                    UnityEngine.GameObject __gen_arg3 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 4, typeof(UnityEngine.GameObject));
                    
                    // Passes all four converted values in the same order they were read.
                    var __gen_ret = WJUtils.InstantiatePrefab( __gen_arg0, __gen_arg1, __gen_arg2, __gen_arg3 );
                    __gen_to_be_invoked.Push(L, __gen_ret);
                        
                    
                    
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                // Exceptions from loading or instantiating are reported to Lua with the "c#
                // exception:" prefix.
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            // Reached for any other count or type mix, for example (path, pos, rot) with only
            // three arguments.
            return LuaAPI.luaL_error(L, "invalid arguments to WJUtils.InstantiatePrefab!");
            
        }
        
        /// <summary>
        /// Dispatches AddChild. The three-argument form with a Lua boolean in slot 3 is tested
        /// before the plain two-argument form, and both need GameObjects in slots 1 and 2.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_AddChild_xlua_st_(System.IntPtr L)
        {
            try {
                ObjectTranslator __gen_to_be_invoked = (ObjectTranslatorPool.Instance.Find(L));
                
                int __gen_param_count = LuaAPI.lua_gettop(L);
                
                // Slot 3 must be a Lua boolean. Three arguments with anything else in slot 3 match
                // no branch, because the next branch requires exactly two.
                if(__gen_param_count == 3&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2)&&(LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 3)))
                {
                    UnityEngine.GameObject __gen_arg0 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 1, typeof(UnityEngine.GameObject));
                    UnityEngine.GameObject __gen_arg1 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    bool __gen_arg2 = LuaAPI.lua_toboolean(L, 3);
                    
                    // The converted objects and the flag go through in slot order.
                    var __gen_ret = WJUtils.AddChild( __gen_arg0, __gen_arg1, __gen_arg2 );
                    // The object returned by AddChild is pushed back to Lua as the single result.
                    __gen_to_be_invoked.Push(L, __gen_ret);
                        
                    
                    
                    
                    return 1;
                }
                // Two GameObjects only: the overload without the boolean.
                if(__gen_param_count == 2&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 1)&& __gen_to_be_invoked.Assignable<UnityEngine.GameObject>(L, 2))
                {
                    UnityEngine.GameObject __gen_arg0 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 1, typeof(UnityEngine.GameObject));
                    UnityEngine.GameObject __gen_arg1 = (UnityEngine.GameObject)__gen_to_be_invoked.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    
                    var __gen_ret = WJUtils.AddChild( __gen_arg0, __gen_arg1 );
                    __gen_to_be_invoked.Push(L, __gen_ret);
                        
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            // Reached for one argument, four or more, or non-GameObject values in the first two
            // slots.
            return LuaAPI.luaL_error(L, "invalid arguments to WJUtils.AddChild!");
            
        }
        
        /// <summary>
        /// No translator is fetched because only a string goes in and a raw pointer comes out. With
        /// no count check, a missing slot 1 is read like any other non-string value.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_CreateAnsi_xlua_st_(System.IntPtr L)
        {
            try {
                
                {
                    string __gen_arg0 = LuaAPI.lua_tostring(L, 1);
                    
                    var __gen_ret = WJUtils.CreateAnsi( __gen_arg0 );
                    // The IntPtr is handed to Lua as light userdata. That is a bare pointer value
                    // with no metatable, and Lua's collector does nothing to free what it points
                    // at. ReleaseAnsi and AnsiToStr read this same value back from slot 1.
                    LuaAPI.lua_pushlightuserdata(L, __gen_ret);
                        
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ReleaseAnsi_xlua_st_(System.IntPtr L)
        {
            try {
                
                {
                    // lua_touserdata returns the pointer stored in slot 1, or a null pointer when
                    // slot 1 holds no userdata.
                    System.IntPtr __gen_arg0 = LuaAPI.lua_touserdata(L, 1);
                    
                    // Passes the pointer straight through. No results are pushed, so the function
                    // returns 0.
                    WJUtils.ReleaseAnsi( __gen_arg0 );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_AnsiToStr_xlua_st_(System.IntPtr L)
        {
            try {
                
                {
                    // Reads back a pointer such as the one CreateAnsi pushed.
                    System.IntPtr __gen_arg0 = LuaAPI.lua_touserdata(L, 1);
                    
                    var __gen_ret = WJUtils.AnsiToStr( __gen_arg0 );
                    // The string produced from the pointer is pushed as an ordinary Lua string.
                    LuaAPI.lua_pushstring(L, __gen_ret);
                        
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
        }
        
        /// <summary>
        /// Only numbers and strings cross the boundary here, so no ObjectTranslator is fetched. For
        /// example, CallAction_Void(3, "a") takes the first branch and CallAction_Void(3) takes the
        /// second. CallAction_Void("3") matches neither, because a numeric string still has Lua
        /// type string.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_CallAction_Void_xlua_st_(System.IntPtr L)
        {
            try {
                
                int __gen_param_count = LuaAPI.lua_gettop(L);
                
                // Slot 1 must have Lua type number, and slot 2 may be nil or a string.
                if(__gen_param_count == 2&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1)&&( LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                {
                    // xlua_tointeger converts the Lua number in slot 1 to the int the C# method
                    // expects.
                    int __gen_arg0 = LuaAPI.xlua_tointeger(L, 1);
                    string __gen_arg1 = LuaAPI.lua_tostring(L, 2);
                    
                    WJUtils.CallAction_Void( __gen_arg0, __gen_arg1 );
                    
                    
                    // The call has no result, so nothing is pushed and 0 is returned.
                    return 0;
                }
                // One numeric argument calls the overload that takes only the integer.
                if(__gen_param_count == 1&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1))
                {
                    int __gen_arg0 = LuaAPI.xlua_tointeger(L, 1);
                    
                    WJUtils.CallAction_Void( __gen_arg0 );
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            // Reached for zero arguments, three or more, or a non-number in slot 1.
            return LuaAPI.luaL_error(L, "invalid arguments to WJUtils.CallAction_Void!");
            
        }
        
        /// <summary>
        /// Dispatches CallAction_Void_Callback by argument count: four (with a callback), then
        /// three, then two. In each branch the first two slots must be Lua numbers. A four-argument
        /// call whose last slot is not assignable to OnActionCallbackDelegate matches no later
        /// branch either, because those require three or two arguments.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_CallAction_Void_Callback_xlua_st_(System.IntPtr L)
        {
            try {
                // The translator is needed only for the callback conversion in the four-argument
                // branch.
                ObjectTranslator __gen_to_be_invoked = (ObjectTranslatorPool.Instance.Find(L));
                
                int __gen_param_count = LuaAPI.lua_gettop(L);
                
                // Slot 3 may be nil or a string, and slot 4 must be assignable to
                // WJUtils.OnActionCallbackDelegate.
                if(__gen_param_count == 4&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1)&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2)&&( LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING)&& __gen_to_be_invoked.Assignable<WJUtils.OnActionCallbackDelegate>(L, 4))
                {
                    int __gen_arg0 = LuaAPI.xlua_tointeger(L, 1);
                    int __gen_arg1 = LuaAPI.xlua_tointeger(L, 2);
                    string __gen_arg2 = LuaAPI.lua_tostring(L, 3);
                    // GetDelegate converts the Lua value in slot 4 into an
                    // OnActionCallbackDelegate that C# can invoke.
                    WJUtils.OnActionCallbackDelegate __gen_arg3 = __gen_to_be_invoked.GetDelegate<WJUtils.OnActionCallbackDelegate>(L, 4);
                    
                    WJUtils.CallAction_Void_Callback( __gen_arg0, __gen_arg1, __gen_arg2, __gen_arg3 );
                    
                    
                    return 0;
                }
                // Three arguments: the two integers and a nil-or-string value, with no callback.
                if(__gen_param_count == 3&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1)&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2)&&( LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING))
                {
                    int __gen_arg0 = LuaAPI.xlua_tointeger(L, 1);
                    int __gen_arg1 = LuaAPI.xlua_tointeger(L, 2);
                    string __gen_arg2 = LuaAPI.lua_tostring(L, 3);
                    
                    WJUtils.CallAction_Void_Callback( __gen_arg0, __gen_arg1, __gen_arg2 );
                    
                    
                    return 0;
                }
                // Two integers only.
                if(__gen_param_count == 2&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1)&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2))
                {
                    int __gen_arg0 = LuaAPI.xlua_tointeger(L, 1);
                    int __gen_arg1 = LuaAPI.xlua_tointeger(L, 2);
                    
                    WJUtils.CallAction_Void_Callback( __gen_arg0, __gen_arg1 );
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            // Reached when the count is not 2, 3 or 4, or when slot 1 or 2 is not a Lua number.
            return LuaAPI.luaL_error(L, "invalid arguments to WJUtils.CallAction_Void_Callback!");
            
        }
        
        /// <summary>
        /// Same argument rules as CallAction_Void (a Lua number, optionally followed by nil or a
        /// string), but the call returns a string that is pushed as the single result.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_CallAction_Retstr_xlua_st_(System.IntPtr L)
        {
            try {
                
                int __gen_param_count = LuaAPI.lua_gettop(L);
                
                // Two arguments: a number and a nil-or-string value.
                if(__gen_param_count == 2&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1)&&( LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                {
                    int __gen_arg0 = LuaAPI.xlua_tointeger(L, 1);
                    string __gen_arg1 = LuaAPI.lua_tostring(L, 2);
                    
                    var __gen_ret = WJUtils.CallAction_Retstr( __gen_arg0, __gen_arg1 );
                    // The returned string is pushed and the function returns 1.
                    LuaAPI.lua_pushstring(L, __gen_ret);
                        
                    
                    
                    
                    return 1;
                }
                // A lone numeric argument selects the integer-only overload.
                if(__gen_param_count == 1&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1))
                {
                    int __gen_arg0 = LuaAPI.xlua_tointeger(L, 1);
                    
                    var __gen_ret = WJUtils.CallAction_Retstr( __gen_arg0 );
                    LuaAPI.lua_pushstring(L, __gen_ret);
                        
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            // Reached for other counts or when slot 1 is not a number.
            return LuaAPI.luaL_error(L, "invalid arguments to WJUtils.CallAction_Retstr!");
            
        }
        
        /// <summary>
        /// Single signature with no checks. Slot 1 is read as a string and passed on, and nothing
        /// is returned to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Native_Callback_xlua_st_(System.IntPtr L)
        {
            try {
                
                {
                    string __gen_arg0 = LuaAPI.lua_tostring(L, 1);
                    
                    // Returns 0 because the call produces no value.
                    WJUtils.Native_Callback( __gen_arg0 );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
        }
        
        /// <summary>
        /// Dispatches Broadcast with one or two arguments. Slot 1 may be nil or a string in both
        /// forms.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Broadcast_xlua_st_(System.IntPtr L)
        {
            try {
                ObjectTranslator __gen_to_be_invoked = (ObjectTranslatorPool.Instance.Find(L));
                
                int __gen_param_count = LuaAPI.lua_gettop(L);
                
                // One argument: the string (or nil) alone.
                if(__gen_param_count == 1&&( LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING))
                {
                    string __gen_arg0 = LuaAPI.lua_tostring(L, 1);
                    
                    WJUtils.Broadcast( __gen_arg0 );
                    
                    
                    return 0;
                }
                // Two arguments. Slot 2 is checked with Assignable<object>, so it accepts values
                // of many Lua types and mostly only the count and slot 1 decide the match.
                if(__gen_param_count == 2&&( LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING)&& __gen_to_be_invoked.Assignable<object>(L, 2))
                {
                    string __gen_arg0 = LuaAPI.lua_tostring(L, 1);
                    // GetObject with typeof(object) converts slot 2 into whatever C#
                    // representation the translator gives that Lua value.
                    object __gen_arg1 = __gen_to_be_invoked.GetObject(L, 2, typeof(object));
                    
                    WJUtils.Broadcast( __gen_arg0, __gen_arg1 );
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            // Reached for zero arguments, three or more, or a slot 1 that is neither nil nor a
            // string.
            return LuaAPI.luaL_error(L, "invalid arguments to WJUtils.Broadcast!");
            
        }
        
        /// <summary>
        /// Takes nothing from the stack, so any arguments Lua passes are ignored. It calls
        /// CheckSubscriptionActive and returns no values.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_CheckSubscriptionActive_xlua_st_(System.IntPtr L)
        {
            try {
                
                {
                    
                    WJUtils.CheckSubscriptionActive(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
        }
        
        /// <summary>
        /// Single signature with no count or type checks. It reads an integer from slot 1, a string
        /// from slot 2 and a callback from slot 3, calls InAppPurchase and returns nothing to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_InAppPurchase_xlua_st_(System.IntPtr L)
        {
            try {
                ObjectTranslator __gen_to_be_invoked = (ObjectTranslatorPool.Instance.Find(L));
                
                
                {
                    // xlua_tointeger converts slot 1 without first confirming that it holds a Lua
                    // number.
                    int __gen_arg0 = LuaAPI.xlua_tointeger(L, 1);
                    string __gen_arg1 = LuaAPI.lua_tostring(L, 2);
                    // Slot 3 is converted to OnActionCallbackDelegate with GetDelegate, the same
                    // conversion CallAction_Void_Callback uses, but here no Assignable test runs
                    // first.
                    WJUtils.OnActionCallbackDelegate __gen_arg2 = __gen_to_be_invoked.GetDelegate<WJUtils.OnActionCallbackDelegate>(L, 3);
                    
                    WJUtils.InAppPurchase( __gen_arg0, __gen_arg1, __gen_arg2 );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                // Exceptions from conversion or from InAppPurchase become Lua errors with the "c#
                // exception:" prefix.
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
        }
        
	}
}
