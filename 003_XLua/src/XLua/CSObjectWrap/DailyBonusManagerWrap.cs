/*
 * Exposes the static DailyBonusManager.Show entry point to Lua, plus a parameterless constructor;
 * no instance members are registered. The Show callback picks an overload by argument count and
 * per-slot type tests, trying 9, 8, 7 and then 6 arguments. It converts each slot to its C# type:
 * texture arrays, status ints, a server-time string, Lua functions as delegates, a boolean flag
 * and a camera. It then pushes the returned DailyBonusMainScript back to Lua. A call that matches
 * no shape, or one that throws, becomes a Lua error.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using DailyBonusManager = TORVILOR.MODULE.DailyBonusManager;
using UnityEngine;
using TORVILOR.MODULE.DailyBonus;

namespace XLua.CSObjectWrap
{
    public class DailyBonusManagerWrap 
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(TORVILOR.MODULE.DailyBonusManager);
			// The all-zero counts mean instances expose no methods, getters or setters to Lua.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
			
			
			
			
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);
			
			
            // Show is the only class-level function registered, so every Lua use of this type goes
            // through it or the constructor.
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Show", _m_Show_xlua_st_);
            
			
			
			Utils.EndClassRegister(type, L, translator);
        }

        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				
				// As with the other wrappers, only a call with exactly one stack value is
				// accepted.
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					TORVILOR.MODULE.DailyBonusManager gen_ret = new TORVILOR.MODULE.DailyBonusManager();
					translator.Push(L, gen_ret);
				    	
					
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
            return LuaAPI.luaL_error(L, "invalid arguments to DailyBonusManager constructor!");
            
        }
        
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Show_xlua_st_(IntPtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
			
            
            
            // The argument count picks the overload. Show is static, so slot 1 holds the first
            // real argument rather than a receiver. Lua must call it with dot syntax, because a
            // colon call would shift every slot by one and fail the type tests.
            int gen_param_count = LuaAPI.lua_gettop(L);
            
            // Each branch checks the count first and then every slot's type. Slot 4 accepts nil or
            // a string, so a number there fails. Slot 7 must be a real boolean, so nil in that
            // slot matches no branch. For example, Show(a, b, c, nil, f, g, true) has 7 slots,
            // fails the 9- and 8-argument tests on count, and passes the 7-argument test.
            if(gen_param_count == 9&& translator.Assignable<UnityEngine.Texture2D[]>(L, 1)&& translator.Assignable<UnityEngine.Texture2D[]>(L, 2)&& translator.Assignable<int[]>(L, 3)&& (LuaAPI.lua_isnil(L, 4) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 4))&& translator.Assignable<System.Action<UnityEngine.RectTransform>>(L, 5)&& translator.Assignable<System.Action<int,int>>(L, 6)&& LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 7)&& translator.Assignable<System.Action>(L, 8)&& translator.Assignable<UnityEngine.Camera>(L, 9)) 
            {
                UnityEngine.Texture2D[] _tex = (UnityEngine.Texture2D[])translator.GetObject(L, 1, typeof(UnityEngine.Texture2D[]));
                UnityEngine.Texture2D[] _iconDetailTex = (UnityEngine.Texture2D[])translator.GetObject(L, 2, typeof(UnityEngine.Texture2D[]));
                int[] _status = (int[])translator.GetObject(L, 3, typeof(int[]));
                // When slot 4 is nil, lua_tostring yields null, so Show receives null for the
                // server time.
                string _strServerTime = LuaAPI.lua_tostring(L, 4);
                // The Lua functions in slots 5, 6 and 8 are turned into C# delegates by
                // GetDelegate, so Show can call back into Lua through them.
                System.Action<UnityEngine.RectTransform> _iconSubRectAction = translator.GetDelegate<System.Action<UnityEngine.RectTransform>>(L, 5);
                System.Action<int,int> _clickReceiveAction = translator.GetDelegate<System.Action<int,int>>(L, 6);
                // The branch test already required a real boolean in slot 7, so lua_toboolean here
                // simply reads it without any truthiness conversion.
                bool holiday = LuaAPI.lua_toboolean(L, 7);
                System.Action _packageAction = translator.GetDelegate<System.Action>(L, 8);
                // Only the 9-argument shape supplies a Camera.
                UnityEngine.Camera _ifvCamera = (UnityEngine.Camera)translator.GetObject(L, 9, typeof(UnityEngine.Camera));
                
                    TORVILOR.MODULE.DailyBonus.DailyBonusMainScript gen_ret = TORVILOR.MODULE.DailyBonusManager.Show( _tex, _iconDetailTex, _status, _strServerTime, _iconSubRectAction, _clickReceiveAction, holiday, _packageAction, _ifvCamera );
                    translator.Push(L, gen_ret);
                    
                    return 1;
                }
                // Trailing arguments drop off one at a time. Eight arguments leave out the camera,
                // seven also leave out the package callback, and six also leave out the flag.
                if(gen_param_count == 8&& translator.Assignable<UnityEngine.Texture2D[]>(L, 1)&& translator.Assignable<UnityEngine.Texture2D[]>(L, 2)&& translator.Assignable<int[]>(L, 3)&& (LuaAPI.lua_isnil(L, 4) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 4))&& translator.Assignable<System.Action<UnityEngine.RectTransform>>(L, 5)&& translator.Assignable<System.Action<int,int>>(L, 6)&& LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 7)&& translator.Assignable<System.Action>(L, 8)) 
                {
                    UnityEngine.Texture2D[] _tex = (UnityEngine.Texture2D[])translator.GetObject(L, 1, typeof(UnityEngine.Texture2D[]));
                    UnityEngine.Texture2D[] _iconDetailTex = (UnityEngine.Texture2D[])translator.GetObject(L, 2, typeof(UnityEngine.Texture2D[]));
                    int[] _status = (int[])translator.GetObject(L, 3, typeof(int[]));
                    string _strServerTime = LuaAPI.lua_tostring(L, 4);
                    System.Action<UnityEngine.RectTransform> _iconSubRectAction = translator.GetDelegate<System.Action<UnityEngine.RectTransform>>(L, 5);
                    System.Action<int,int> _clickReceiveAction = translator.GetDelegate<System.Action<int,int>>(L, 6);
                    bool holiday = LuaAPI.lua_toboolean(L, 7);
                    System.Action _packageAction = translator.GetDelegate<System.Action>(L, 8);
                    
                    {
                            TORVILOR.MODULE.DailyBonus.DailyBonusMainScript gen_ret = TORVILOR.MODULE.DailyBonusManager.Show( _tex, _iconDetailTex, _status, _strServerTime, _iconSubRectAction, _clickReceiveAction, holiday, _packageAction );
                            translator.Push(L, gen_ret);
                        
                        return 1;
                    }
                }
                if(gen_param_count == 7&& translator.Assignable<UnityEngine.Texture2D[]>(L, 1)&& translator.Assignable<UnityEngine.Texture2D[]>(L, 2)&& translator.Assignable<int[]>(L, 3)&& (LuaAPI.lua_isnil(L, 4) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 4))&& translator.Assignable<System.Action<UnityEngine.RectTransform>>(L, 5)&& translator.Assignable<System.Action<int,int>>(L, 6)&& LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 7)) 
                {
                    UnityEngine.Texture2D[] _tex = (UnityEngine.Texture2D[])translator.GetObject(L, 1, typeof(UnityEngine.Texture2D[]));
                    UnityEngine.Texture2D[] _iconDetailTex = (UnityEngine.Texture2D[])translator.GetObject(L, 2, typeof(UnityEngine.Texture2D[]));
                    int[] _status = (int[])translator.GetObject(L, 3, typeof(int[]));
                    string _strServerTime = LuaAPI.lua_tostring(L, 4);
                    System.Action<UnityEngine.RectTransform> _iconSubRectAction = translator.GetDelegate<System.Action<UnityEngine.RectTransform>>(L, 5);
                    System.Action<int,int> _clickReceiveAction = translator.GetDelegate<System.Action<int,int>>(L, 6);
                    bool holiday = LuaAPI.lua_toboolean(L, 7);
                    
                    {
                            TORVILOR.MODULE.DailyBonus.DailyBonusMainScript gen_ret = TORVILOR.MODULE.DailyBonusManager.Show( _tex, _iconDetailTex, _status, _strServerTime, _iconSubRectAction, _clickReceiveAction, holiday );
                            translator.Push(L, gen_ret);
                        
                        return 1;
                    }
                }
                // The 6-argument shape is the shortest accepted. With fewer than six arguments, or
                // more than nine, every branch is skipped and the call ends at the error below.
                if(gen_param_count == 6&& translator.Assignable<UnityEngine.Texture2D[]>(L, 1)&& translator.Assignable<UnityEngine.Texture2D[]>(L, 2)&& translator.Assignable<int[]>(L, 3)&& (LuaAPI.lua_isnil(L, 4) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 4))&& translator.Assignable<System.Action<UnityEngine.RectTransform>>(L, 5)&& translator.Assignable<System.Action<int,int>>(L, 6)) 
                {
                    UnityEngine.Texture2D[] _tex = (UnityEngine.Texture2D[])translator.GetObject(L, 1, typeof(UnityEngine.Texture2D[]));
                    UnityEngine.Texture2D[] _iconDetailTex = (UnityEngine.Texture2D[])translator.GetObject(L, 2, typeof(UnityEngine.Texture2D[]));
                    int[] _status = (int[])translator.GetObject(L, 3, typeof(int[]));
                    string _strServerTime = LuaAPI.lua_tostring(L, 4);
                    System.Action<UnityEngine.RectTransform> _iconSubRectAction = translator.GetDelegate<System.Action<UnityEngine.RectTransform>>(L, 5);
                    System.Action<int,int> _clickReceiveAction = translator.GetDelegate<System.Action<int,int>>(L, 6);
                    
                    {
                            TORVILOR.MODULE.DailyBonus.DailyBonusMainScript gen_ret = TORVILOR.MODULE.DailyBonusManager.Show( _tex, _iconDetailTex, _status, _strServerTime, _iconSubRectAction, _clickReceiveAction );
                            translator.Push(L, gen_ret);
                        
                        return 1;
                    }
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // This is reached when no shape matched. Either the count is wrong, or a slot failed
            // its type test, for example a number in slot 4 or nil in slot 7.
            return LuaAPI.luaL_error(L, "invalid arguments to DailyBonusManager.Show!");
        }
        
		
		
		
		
		
		
		
    }
}
