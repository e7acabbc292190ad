#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CSharpFunctionDelegate;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif

using XLua;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class Texture2DIOWrap 
    {
        
        
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(Texture2DIO);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(type, L, translator, null, null, 
			    null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 8, 0, 0);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "Clear", _m_Clear_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "SaveTexture", _m_SaveTexture_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "LoadTexture2DByIO", _m_LoadTexture2DByIO_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "RenderTextureToTexture2D", _m_RenderTextureToTexture2D_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "RenderingTexture2D", _m_RenderingTexture2D_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ZoomTexture2D", _m_ZoomTexture2D_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ClipRenderTextureToTexture2D", _m_ClipRenderTextureToTexture2D_xlua_st_);
			
            
			Utils.EndClassRegister(type, L, translator);
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            return LuaAPI.luaL_error(L, "Texture2DIO does not have a constructor!");
        }
        
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_Clear_xlua_st_(RealStatePtr L)
        {
            try {
                
                {
                    
                    Texture2DIO.Clear(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_SaveTexture_xlua_st_(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    UnityEngine.Texture2D _texture = (UnityEngine.Texture2D)translator.GetObject(L, 1, typeof(UnityEngine.Texture2D));
                    string _path = LuaAPI.lua_tostring(L, 2);
                    
                    Texture2DIO.SaveTexture( _texture, _path );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_LoadTexture2DByIO_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    string _path = LuaAPI.lua_tostring(L, 1);
                    
                        UnityEngine.Texture2D gen_ret = Texture2DIO.LoadTexture2DByIO( _path );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_RenderTextureToTexture2D_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
            
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 2
                    && translator.Assignable<UnityEngine.RenderTexture>(L, 1)
                    && translator.Assignable<UnityEngine.TextureFormat>(L, 2)) 
                {
                    UnityEngine.RenderTexture _renderTexture = (UnityEngine.RenderTexture)translator.GetObject(L, 1, typeof(UnityEngine.RenderTexture));
                    UnityEngine.TextureFormat _format;translator.Get(L, 2, out _format);
                    
                        UnityEngine.Texture2D gen_ret = Texture2DIO.RenderTextureToTexture2D( _renderTexture, _format );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                if(gen_param_count == 1
                    && translator.Assignable<UnityEngine.RenderTexture>(L, 1)) 
                {
                    UnityEngine.RenderTexture _renderTexture = (UnityEngine.RenderTexture)translator.GetObject(L, 1, typeof(UnityEngine.RenderTexture));
                    
                        UnityEngine.Texture2D gen_ret = Texture2DIO.RenderTextureToTexture2D( _renderTexture );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            
            return LuaAPI.luaL_error(L, "invalid arguments to Texture2DIO.RenderTextureToTexture2D!");
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_RenderingTexture2D_xlua_st_(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    UnityEngine.Texture2D _tempTex = (UnityEngine.Texture2D)translator.GetObject(L, 1, typeof(UnityEngine.Texture2D));
                    UnityEngine.RenderTexture _renderTexture = (UnityEngine.RenderTexture)translator.GetObject(L, 2, typeof(UnityEngine.RenderTexture));
                    
                    Texture2DIO.RenderingTexture2D( _tempTex, _renderTexture );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_ZoomTexture2D_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
            
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 2
                    && translator.Assignable<UnityEngine.Texture2D>(L, 1)
                    && LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER) 
                {
                    UnityEngine.Texture2D _Tex2D = (UnityEngine.Texture2D)translator.GetObject(L, 1, typeof(UnityEngine.Texture2D));
                    float _scaleFactor = (float)LuaAPI.lua_tonumber(L, 2);
                    
                        UnityEngine.Texture2D gen_ret = Texture2DIO.ZoomTexture2D( _Tex2D, _scaleFactor );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                if(gen_param_count == 1
                    && translator.Assignable<UnityEngine.Texture2D>(L, 1)) 
                {
                    UnityEngine.Texture2D _Tex2D = (UnityEngine.Texture2D)translator.GetObject(L, 1, typeof(UnityEngine.Texture2D));
                    
                        UnityEngine.Texture2D gen_ret = Texture2DIO.ZoomTexture2D( _Tex2D );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            
            return LuaAPI.luaL_error(L, "invalid arguments to Texture2DIO.ZoomTexture2D!");
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_ClipRenderTextureToTexture2D_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
            
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 3
                    && translator.Assignable<UnityEngine.RenderTexture>(L, 1)
                    && translator.Assignable<UnityEngine.Rect>(L, 2)
                    && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TBOOLEAN) 
                {
                    UnityEngine.RenderTexture _originalRT = (UnityEngine.RenderTexture)translator.GetObject(L, 1, typeof(UnityEngine.RenderTexture));
                    UnityEngine.Rect _clipArea;translator.Get(L, 2, out _clipArea);
                    bool _insert2List = LuaAPI.lua_toboolean(L, 3);
                    
                        UnityEngine.Texture2D gen_ret = Texture2DIO.ClipRenderTextureToTexture2D( _originalRT, _clipArea, _insert2List );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                if(gen_param_count == 2
                    && translator.Assignable<UnityEngine.RenderTexture>(L, 1)
                    && translator.Assignable<UnityEngine.Rect>(L, 2)) 
                {
                    UnityEngine.RenderTexture _originalRT = (UnityEngine.RenderTexture)translator.GetObject(L, 1, typeof(UnityEngine.RenderTexture));
                    UnityEngine.Rect _clipArea;translator.Get(L, 2, out _clipArea);
                    
                        UnityEngine.Texture2D gen_ret = Texture2DIO.ClipRenderTextureToTexture2D( _originalRT, _clipArea );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            
            return LuaAPI.luaL_error(L, "invalid arguments to Texture2DIO.ClipRenderTextureToTexture2D!");
        }
        
		
        
		
        
        
        
    }
}
