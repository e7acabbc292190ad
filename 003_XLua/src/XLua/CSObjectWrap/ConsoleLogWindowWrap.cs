/*
 * Exposes ConsoleLogWindow to Lua through xLua. __Register fills the instance metatable with one
 * method, five field getters and five field setters, and fills the class table with a constructor
 * and getter/setter pairs for two static lists. Each callback follows the same shape: it looks up
 * the ObjectTranslator bound to the Lua state, reads the receiver from stack slot 1 and any
 * incoming value from slot 2, and touches the C# member. It then pushes any result and returns how
 * many values it left for Lua. Any C# exception is caught and turned into a Lua error that carries
 * the exception text.
 */
using System;
using System.Collections.Generic;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace XLua.CSObjectWrap
{
    public class ConsoleLogWindowWrap 
    {
        /// <summary>
        /// Every RegisterFunc call must sit inside the Begin/End pair it belongs to. Instance
        /// members go between BeginObjectRegister and EndObjectRegister, and static members go
        /// between BeginClassRegister and EndClassRegister.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(ConsoleLogWindow);
			// The last three numbers match the registrations below: one method, five getters and
			// five setters. Adding or removing a registration should keep these counts in step.
			Utils.BeginObjectRegister(type, L, translator, 0, 1, 5, 5);
			
			
			
			// Lua sees each member under the string given here, so renaming the C# member does not
			// rename it in Lua unless this string changes too.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVisible", _m_SetVisible);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "m_IsVisible", _g_get_m_IsVisible);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "contentGo", _g_get_contentGo);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "panelGo", _g_get_panelGo);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "clearBtn", _g_get_clearBtn);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "closeBtn", _g_get_closeBtn);
            
			// Setters use the same names as the getters, so both a Lua read and a Lua assignment
			// of a field such as contentGo route to the matching pair.
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "m_IsVisible", _s_set_m_IsVisible);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "contentGo", _s_set_contentGo);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "panelGo", _s_set_panelGo);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "clearBtn", _s_set_clearBtn);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "closeBtn", _s_set_closeBtn);
            
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

		    // The two static lists are registered in the CLS_ getter and setter slots, so they are
		    // reached through the class table rather than through an instance.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 2, 2);
			
			
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "m_logEntries", _g_get_m_logEntries);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "m_logTypeEntries", _g_get_m_logTypeEntries);
			
			Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "m_logEntries", _s_set_m_logEntries);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "m_logTypeEntries", _s_set_m_logTypeEntries);
            
			Utils.EndClassRegister(type, L, translator);
        }

        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				
				// The call is accepted only when the stack holds exactly one value. Any extra
				// constructor arguments skip this branch and end at the invalid-arguments error
				// below.
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					ConsoleLogWindow gen_ret = new ConsoleLogWindow();
					translator.Push(L, gen_ret);
				    	
					
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				// The message includes the exception's ToString output, which carries its type,
				// message and stack trace.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
            return LuaAPI.luaL_error(L, "invalid arguments to ConsoleLogWindow constructor!");
            
        }
        
		
		
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetVisible(IntPtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
			
                // Slot 1 is the receiver, so Lua must call with colon syntax, as in
                // win:SetVisible(true). A dot call would put the boolean in slot 1, the cast would
                // throw, and the catch would report it.
                ConsoleLogWindow gen_to_be_invoked = (ConsoleLogWindow)translator.FastGetCSObj(L, 1);
                
			    
			    
				
				{
					// lua_toboolean follows Lua truthiness. nil, false or a missing argument give
					// false, and any other value, including 0 or an empty table, gives true. So
					// win:SetVisible() passes false.
					bool _visible = LuaAPI.lua_toboolean(L, 2);
					
					gen_to_be_invoked.SetVisible( _visible );
					
					
					
				}
				
				
				
				
				// Returns 0 because SetVisible gives Lua no result.
				return 0;
			} catch (System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
        }
        
        
        
        
		
		
		
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_m_logEntries(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // This is a static getter, so no receiver is read from the stack. The current
                // value of the static field is pushed as the single result.
                translator.Push(L, ConsoleLogWindow.m_logEntries);
			} catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            // Returning 1 tells Lua that one value was pushed. The return sits after the try, so
            // the error path returns its own value instead.
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_m_logTypeEntries(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                translator.Push(L, ConsoleLogWindow.m_logTypeEntries);
			} catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 1;
        }
		
		
		
		
		
		
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_m_IsVisible(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ConsoleLogWindow gen_to_be_invoked = (ConsoleLogWindow)translator.FastGetCSObj(L, 1);
                // A bool field goes through lua_pushboolean, so Lua gets a native true or false
                // rather than a wrapped object.
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.m_IsVisible);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_contentGo(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ConsoleLogWindow gen_to_be_invoked = (ConsoleLogWindow)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.contentGo);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_panelGo(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ConsoleLogWindow gen_to_be_invoked = (ConsoleLogWindow)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.panelGo);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_clearBtn(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ConsoleLogWindow gen_to_be_invoked = (ConsoleLogWindow)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.clearBtn);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_closeBtn(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ConsoleLogWindow gen_to_be_invoked = (ConsoleLogWindow)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.closeBtn);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
		
		
		
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_m_logEntries(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// A static setter takes the new value from slot 1 because there is no receiver,
				// whereas the instance setters below read it from slot 2. A non-null value that is
				// not a List<string> makes the cast throw InvalidCastException, which the catch
				// reports as a Lua error.
				ConsoleLogWindow.m_logEntries = (System.Collections.Generic.List<string>)translator.GetObject(L, 1, typeof(System.Collections.Generic.List<string>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_m_logTypeEntries(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// This follows the same pattern for the list of UnityEngine.LogType values.
				// Because the field is static, assigning it changes what every ConsoleLogWindow
				// sees.
				ConsoleLogWindow.m_logTypeEntries = (System.Collections.Generic.List<UnityEngine.LogType>)translator.GetObject(L, 1, typeof(System.Collections.Generic.List<UnityEngine.LogType>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
		
		
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_m_IsVisible(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ConsoleLogWindow gen_to_be_invoked = (ConsoleLogWindow)translator.FastGetCSObj(L, 1);
                // This uses the same truthiness as SetVisible, so assigning nil from Lua stores
                // false.
                gen_to_be_invoked.m_IsVisible = LuaAPI.lua_toboolean(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_contentGo(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ConsoleLogWindow gen_to_be_invoked = (ConsoleLogWindow)translator.FastGetCSObj(L, 1);
                // For a Lua assignment such as win.contentGo = go, the receiver arrives in slot 1
                // and the new value in slot 2.
                gen_to_be_invoked.contentGo = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_panelGo(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ConsoleLogWindow gen_to_be_invoked = (ConsoleLogWindow)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.panelGo = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_clearBtn(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ConsoleLogWindow gen_to_be_invoked = (ConsoleLogWindow)translator.FastGetCSObj(L, 1);
                // The Button fields use the same receiver-then-value shape, with
                // UnityEngine.UI.Button as the target type of the conversion.
                gen_to_be_invoked.clearBtn = (UnityEngine.UI.Button)translator.GetObject(L, 2, typeof(UnityEngine.UI.Button));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_closeBtn(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ConsoleLogWindow gen_to_be_invoked = (ConsoleLogWindow)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.closeBtn = (UnityEngine.UI.Button)translator.GetObject(L, 2, typeof(UnityEngine.UI.Button));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
