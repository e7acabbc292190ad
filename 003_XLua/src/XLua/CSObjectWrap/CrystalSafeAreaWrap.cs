/*
 * Exposes Crystal.SafeArea to Lua. Instances get a readable and writable Sim field, and the class
 * table gets a parameterless constructor and the static IsNotchScreen query. Each callback
 * resolves the ObjectTranslator for the Lua state and works on stack slots. It turns any C#
 * exception into a Lua error that holds the exception text.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using Crystal;

namespace XLua.CSObjectWrap
{
    public class CrystalSafeAreaWrap 
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(Crystal.SafeArea);
			// These counts mean no methods, one getter and one setter, matching the single Sim
			// pair registered below.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 1, 1);
			
			
			
			
			
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Sim", _g_get_Sim);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "Sim", _s_set_Sim);
            
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);
			
			
            // IsNotchScreen is registered under CLS_IDX, so Lua calls it through the class rather
            // than through an instance.
            Utils.RegisterFunc(L, Utils.CLS_IDX, "IsNotchScreen", _m_IsNotchScreen_xlua_st_);
            
			
			
			Utils.EndClassRegister(type, L, translator);
        }

        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				
				// Only a call with exactly one stack value builds an instance; any extra arguments
				// fall through to the constructor error.
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					Crystal.SafeArea gen_ret = new Crystal.SafeArea();
					translator.Push(L, gen_ret);
				    	
					
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
            return LuaAPI.luaL_error(L, "invalid arguments to Crystal.SafeArea constructor!");
            
        }
        
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IsNotchScreen_xlua_st_(IntPtr L)
        {
		    try {
            
			
                
                
                {
                    
                        // Nothing is read from the stack, so any arguments Lua passes are ignored
                        // rather than rejected. The single boolean result is pushed directly.
                        bool gen_ret = Crystal.SafeArea.IsNotchScreen(  );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		
		
		
		
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Sim(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Crystal.SafeArea gen_to_be_invoked = (Crystal.SafeArea)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Sim);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        
        
		
		
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_Sim(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Crystal.SafeArea gen_to_be_invoked = (Crystal.SafeArea)translator.FastGetCSObj(L, 1);
                // Sim has the SimDevice type, so slot 2 is read with translator.Get into a typed
                // local before it is assigned. The reference-typed setters elsewhere use GetObject
                // and a cast instead.
                Crystal.SafeArea.SimDevice gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.Sim = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
