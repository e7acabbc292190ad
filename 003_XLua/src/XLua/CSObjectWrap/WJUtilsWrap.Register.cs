/*
 * Builds the Lua-side tables for WJUtils under xLua. The object table is left empty because there
 * are no instances. The class table holds static functions that Lua reaches by name. Calling
 * WJUtils as a constructor from Lua lands in __CreateInstance, which raises a Lua error instead of
 * creating an object.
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
        /// Registers WJUtils' sixteen static functions on its class table; WJUtils is static, so
        /// there are no instance members and no constructor.
        /// </summary>
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(WJUtils);
            // The four zeros presize the meta, method, getter and setter tables as empty.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
            Utils.EndObjectRegister(type, L, translator, null, null,
                null, null, null);

            // 17 sizes the class table ahead for its fields, one more than the sixteen functions
            // below; the zeros mean there are no static getters or setters.
            Utils.BeginClassRegister(type, L, __CreateInstance, 17, 0, 0);
            // Each string is the name Lua code calls, so renaming one here breaks those Lua calls
            // unless they change too.
            Utils.RegisterFunc(L, Utils.CLS_IDX, "IsScreenPointHitGameObject", _m_IsScreenPointHitGameObject_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "IsWorldPointHitGameObject", _m_IsWorldPointHitGameObject_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "FindGameObjectByName", _m_FindGameObjectByName_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "FindGameObjectByNameInAllChildren", _m_FindGameObjectByNameInAllChildren_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "InstantiatePrefab", _m_InstantiatePrefab_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AddChild", _m_AddChild_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "CreateAnsi", _m_CreateAnsi_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReleaseAnsi", _m_ReleaseAnsi_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AnsiToStr", _m_AnsiToStr_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "CallAction_Void", _m_CallAction_Void_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "CallAction_Void_Callback", _m_CallAction_Void_Callback_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "CallAction_Retstr", _m_CallAction_Retstr_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Native_Callback", _m_Native_Callback_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Broadcast", _m_Broadcast_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "CheckSubscriptionActive", _m_CheckSubscriptionActive_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "InAppPurchase", _m_InAppPurchase_xlua_st_);
            // This closes the BeginClassRegister above and must come after every RegisterFunc, so
            // that the functions land on the class table.
            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// The attribute lets IL2CPP builds hand this static method to native Lua as a callback.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            return LuaAPI.luaL_error(L, "WJUtils does not have a constructor!");
        }
    }
}
