/*
 * Binds the static-only GameSettingManager type into an xLua Lua state so Lua scripts can create
 * it and call its Show function. __Register runs once per state: it sets up an empty instance
 * side, then a class table with a constructor callback and one static function. Each callback
 * reads its arguments from the Lua stack, converts them to C# values, calls GameSettingManager,
 * and returns how many results it pushed. Any C# exception is turned into a Lua error. Show picks
 * its branch by argument count (13 down to 8), and trailing arguments that were left out become
 * null.
 */
using System;
using UnityEngine;
using XLua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Stateless holder for the registration method and the Lua-callable callbacks; only its static
    /// members are used by the binding.
    /// </summary>
    public class GameSettingManagerWrap
    {
        public GameSettingManagerWrap()
        {
        }
        /// <summary>
        /// Must run with a live Lua state whose ObjectTranslator is already in the pool, because
        /// every callback below looks the translator up again by the same state pointer.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(GameSettingManager);

            // All member counts are zero, so a GameSettingManager instance pushed into Lua exposes
            // no methods, fields or properties.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            // The null handlers match the empty instance side opened just above; Begin and End
            // calls must be paired in this order.
            Utils.EndObjectRegister(type, L, translator, null, null,
                null, null, null);
            // Opens the class table and ties __CreateInstance to it as the constructor, so calling
            // the class from Lua lands in that method.
            Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);
            // Registered under CLS_IDX, so Show lives on the class table and Lua calls it as
            // GameSettingManager.Show(...), with no instance in front.
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Show", _m_Show_xlua_st_);
            // Closes the class registration opened above; Show must be registered between the
            // Begin and End calls.
            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// The attribute marks this static method as a native callback, which ahead-of-time
        /// compiled builds need so that Lua can call back into C#.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only the no-argument constructor is bound, and in that case the stack holds a
                // single value. A call that passes any real argument falls through to the error at
                // the end of the method.
                if (LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    GameSettingManager gameObjectUtils = new GameSettingManager();
                    // Wraps the new object for Lua. Returning 1 tells Lua that one result sits on
                    // the stack.
                    translator.Push(L, gameObjectUtils);
                    return 1;
                }

            }
            catch (System.Exception e)
            {
                // The whole exception text, stack trace included, goes into the Lua error message;
                // returning luaL_error's value follows the C-function convention.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to GameSettingManager constructor!");
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Show_xlua_st_(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Stack size equals the number of Lua arguments, since Show is static and no self
                // is passed.
                int gen_param_count = LuaDLL.Lua.lua_gettop(L);

                // Branches differ only in count, so at most one can match a given call. Positions
                // 1 and 8 must be real booleans, and nil is rejected there. String positions
                // accept nil or a true string, but a Lua number fails because the check is on
                // type, not on convertibility.
                if (gen_param_count == 13 && (LuaDLL.Lua.lua_type(L, 1) == LuaTypes.LUA_TBOOLEAN) && (LuaDLL.Lua.lua_isnil(L, 2) || LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 3) || LuaDLL.Lua.lua_type(L, 3) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 4) || LuaDLL.Lua.lua_type(L, 4) == LuaTypes.LUA_TSTRING) && translator.Assignable<System.Action>(L, 5) && translator.Assignable<System.Action>(L, 6) && translator.Assignable<System.Action<int>>(L, 7) && LuaDLL.Lua.lua_type(L, 8) == LuaTypes.LUA_TBOOLEAN && translator.Assignable<UnityEngine.Canvas>(L, 9) && (LuaDLL.Lua.lua_isnil(L, 10) || LuaDLL.Lua.lua_type(L, 10) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 11) || LuaDLL.Lua.lua_type(L, 11) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 12) || LuaDLL.Lua.lua_type(L, 12) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 13) || LuaDLL.Lua.lua_type(L, 13) == LuaTypes.LUA_TSTRING))
                {
                    bool _showReset = LuaDLL.Lua.lua_toboolean(L, 1);
                    // A nil argument arrives here as a null string.
                    string _version = LuaDLL.Lua.lua_tostring(L, 2);
                    string _yearIntroduce = LuaDLL.Lua.lua_tostring(L, 3);
                    string _rightIntroduce = LuaDLL.Lua.lua_tostring(L, 4);
                    // Converts the Lua value at position 5 into a C# Action, so GameSettingManager
                    // can call back into Lua later.
                    System.Action _quitAppAction = translator.GetDelegate<System.Action>(L, 5);
                    System.Action _resetGameAction = translator.GetDelegate<System.Action>(L, 6);
                    // The int the C# side passes when it invokes this delegate is handed on to the
                    // Lua function.
                    System.Action<int> _changeLanguage = translator.GetDelegate<System.Action<int>>(L, 7);
                    bool useGameVideo = LuaDLL.Lua.lua_toboolean(L, 8);
                    // Fetches the userdata at position 9 as a Canvas; the Assignable check above
                    // has already vetted the type.
                    UnityEngine.Canvas sortingCanvas = (UnityEngine.Canvas)translator.GetObject(L, 9, typeof(UnityEngine.Canvas));
                    string btnTxtReset = LuaDLL.Lua.lua_tostring(L, 10);
                    string btnTxtResetSure = LuaDLL.Lua.lua_tostring(L, 11);
                    string btnTxtLanguage = LuaDLL.Lua.lua_tostring(L, 12);
                    string _logoutStr = LuaDLL.Lua.lua_tostring(L, 13);
                    // Show returns nothing to Lua, so the callback returns 0 results.
                    GameSettingManager.Show(_showReset, _version, _yearIntroduce, _rightIntroduce, _quitAppAction, _resetGameAction, _changeLanguage, useGameVideo, sortingCanvas, btnTxtReset, btnTxtResetSure, btnTxtLanguage, _logoutStr);
                    return 0;
                }
                // Same checks as the 13-argument case minus position 13. For example, a Lua call
                // with 12 arguments reaches Show with a null last string.
                if (gen_param_count == 12 && (LuaDLL.Lua.lua_type(L, 1) == LuaTypes.LUA_TBOOLEAN) && (LuaDLL.Lua.lua_isnil(L, 2) || LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 3) || LuaDLL.Lua.lua_type(L, 3) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 4) || LuaDLL.Lua.lua_type(L, 4) == LuaTypes.LUA_TSTRING) && translator.Assignable<System.Action>(L, 5) && translator.Assignable<System.Action>(L, 6) && translator.Assignable<System.Action<int>>(L, 7) && LuaDLL.Lua.lua_type(L, 8) == LuaTypes.LUA_TBOOLEAN && translator.Assignable<UnityEngine.Canvas>(L, 9) && (LuaDLL.Lua.lua_isnil(L, 10) || LuaDLL.Lua.lua_type(L, 10) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 11) || LuaDLL.Lua.lua_type(L, 11) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 12) || LuaDLL.Lua.lua_type(L, 12) == LuaTypes.LUA_TSTRING))
                {
                    bool _showReset = LuaDLL.Lua.lua_toboolean(L, 1);
                    string _version = LuaDLL.Lua.lua_tostring(L, 2);
                    string _yearIntroduce = LuaDLL.Lua.lua_tostring(L, 3);
                    string _rightIntroduce = LuaDLL.Lua.lua_tostring(L, 4);
                    System.Action _quitAppAction = translator.GetDelegate<System.Action>(L, 5);
                    System.Action _resetGameAction = translator.GetDelegate<System.Action>(L, 6);
                    System.Action<int> _changeLanguage = translator.GetDelegate<System.Action<int>>(L, 7);
                    bool useGameVideo = LuaDLL.Lua.lua_toboolean(L, 8);
                    UnityEngine.Canvas sortingCanvas = (UnityEngine.Canvas)translator.GetObject(L, 9, typeof(UnityEngine.Canvas));
                    string btnTxtReset = LuaDLL.Lua.lua_tostring(L, 10);
                    string btnTxtResetSure = LuaDLL.Lua.lua_tostring(L, 11);
                    string btnTxtLanguage = LuaDLL.Lua.lua_tostring(L, 12);
                    // The thirteenth argument, absent in Lua, is passed as null.
                    GameSettingManager.Show(_showReset, _version, _yearIntroduce, _rightIntroduce, _quitAppAction, _resetGameAction, _changeLanguage, useGameVideo, sortingCanvas, btnTxtReset, btnTxtResetSure, btnTxtLanguage, null);
                    return 0;
                }
                // Eleven arguments: the last two string parameters of Show are filled with null.
                if (gen_param_count == 11 && (LuaDLL.Lua.lua_type(L, 1) == LuaTypes.LUA_TBOOLEAN) && (LuaDLL.Lua.lua_isnil(L, 2) || LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 3) || LuaDLL.Lua.lua_type(L, 3) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 4) || LuaDLL.Lua.lua_type(L, 4) == LuaTypes.LUA_TSTRING) && translator.Assignable<System.Action>(L, 5) && translator.Assignable<System.Action>(L, 6) && translator.Assignable<System.Action<int>>(L, 7) && LuaDLL.Lua.lua_type(L, 8) == LuaTypes.LUA_TBOOLEAN && translator.Assignable<UnityEngine.Canvas>(L, 9) && (LuaDLL.Lua.lua_isnil(L, 10) || LuaDLL.Lua.lua_type(L, 10) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 11) || LuaDLL.Lua.lua_type(L, 11) == LuaTypes.LUA_TSTRING))
                {
                    bool _showReset = LuaDLL.Lua.lua_toboolean(L, 1);
                    string _version = LuaDLL.Lua.lua_tostring(L, 2);
                    string _yearIntroduce = LuaDLL.Lua.lua_tostring(L, 3);
                    string _rightIntroduce = LuaDLL.Lua.lua_tostring(L, 4);
                    System.Action _quitAppAction = translator.GetDelegate<System.Action>(L, 5);
                    System.Action _resetGameAction = translator.GetDelegate<System.Action>(L, 6);
                    System.Action<int> _changeLanguage = translator.GetDelegate<System.Action<int>>(L, 7);
                    bool useGameVideo = LuaDLL.Lua.lua_toboolean(L, 8);
                    UnityEngine.Canvas sortingCanvas = (UnityEngine.Canvas)translator.GetObject(L, 9, typeof(UnityEngine.Canvas));
                    string btnTxtReset = LuaDLL.Lua.lua_tostring(L, 10);
                    string btnTxtResetSure = LuaDLL.Lua.lua_tostring(L, 11);
                    // Positions 12 and 13 were not supplied, so both are passed as null.
                    GameSettingManager.Show(_showReset, _version, _yearIntroduce, _rightIntroduce, _quitAppAction, _resetGameAction, _changeLanguage, useGameVideo, sortingCanvas, btnTxtReset, btnTxtResetSure, null, null);
                    return 0;
                }
                // Ten arguments: only the first of the four trailing strings comes from Lua.
                if (gen_param_count == 10 && (LuaDLL.Lua.lua_type(L, 1) == LuaTypes.LUA_TBOOLEAN) && (LuaDLL.Lua.lua_isnil(L, 2) || LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 3) || LuaDLL.Lua.lua_type(L, 3) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 4) || LuaDLL.Lua.lua_type(L, 4) == LuaTypes.LUA_TSTRING) && translator.Assignable<System.Action>(L, 5) && translator.Assignable<System.Action>(L, 6) && translator.Assignable<System.Action<int>>(L, 7) && LuaDLL.Lua.lua_type(L, 8) == LuaTypes.LUA_TBOOLEAN && translator.Assignable<UnityEngine.Canvas>(L, 9) && (LuaDLL.Lua.lua_isnil(L, 10) || LuaDLL.Lua.lua_type(L, 10) == LuaTypes.LUA_TSTRING))
                {
                    bool _showReset = LuaDLL.Lua.lua_toboolean(L, 1);
                    string _version = LuaDLL.Lua.lua_tostring(L, 2);
                    string _yearIntroduce = LuaDLL.Lua.lua_tostring(L, 3);
                    string _rightIntroduce = LuaDLL.Lua.lua_tostring(L, 4);
                    System.Action _quitAppAction = translator.GetDelegate<System.Action>(L, 5);
                    System.Action _resetGameAction = translator.GetDelegate<System.Action>(L, 6);
                    System.Action<int> _changeLanguage = translator.GetDelegate<System.Action<int>>(L, 7);
                    bool useGameVideo = LuaDLL.Lua.lua_toboolean(L, 8);
                    UnityEngine.Canvas sortingCanvas = (UnityEngine.Canvas)translator.GetObject(L, 9, typeof(UnityEngine.Canvas));
                    string btnTxtReset = LuaDLL.Lua.lua_tostring(L, 10);
                    // The three missing trailing strings are passed as null.
                    GameSettingManager.Show(_showReset, _version, _yearIntroduce, _rightIntroduce, _quitAppAction, _resetGameAction, _changeLanguage, useGameVideo, sortingCanvas, btnTxtReset, null, null, null);
                    return 0;
                }
                // Nine arguments stop at the Canvas; none of the button or logout strings are
                // given.
                if (gen_param_count == 9 && (LuaDLL.Lua.lua_type(L, 1) == LuaTypes.LUA_TBOOLEAN) && (LuaDLL.Lua.lua_isnil(L, 2) || LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 3) || LuaDLL.Lua.lua_type(L, 3) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 4) || LuaDLL.Lua.lua_type(L, 4) == LuaTypes.LUA_TSTRING) && translator.Assignable<System.Action>(L, 5) && translator.Assignable<System.Action>(L, 6) && translator.Assignable<System.Action<int>>(L, 7) && LuaDLL.Lua.lua_type(L, 8) == LuaTypes.LUA_TBOOLEAN && translator.Assignable<UnityEngine.Canvas>(L, 9))
                {
                    bool _showReset = LuaDLL.Lua.lua_toboolean(L, 1);
                    string _version = LuaDLL.Lua.lua_tostring(L, 2);
                    string _yearIntroduce = LuaDLL.Lua.lua_tostring(L, 3);
                    string _rightIntroduce = LuaDLL.Lua.lua_tostring(L, 4);
                    System.Action _quitAppAction = translator.GetDelegate<System.Action>(L, 5);
                    System.Action _resetGameAction = translator.GetDelegate<System.Action>(L, 6);
                    System.Action<int> _changeLanguage = translator.GetDelegate<System.Action<int>>(L, 7);
                    bool useGameVideo = LuaDLL.Lua.lua_toboolean(L, 8);
                    UnityEngine.Canvas sortingCanvas = (UnityEngine.Canvas)translator.GetObject(L, 9, typeof(UnityEngine.Canvas));
                    // All four trailing string parameters are null in this branch.
                    GameSettingManager.Show(_showReset, _version, _yearIntroduce, _rightIntroduce, _quitAppAction, _resetGameAction, _changeLanguage, useGameVideo, sortingCanvas, null, null, null, null);
                    return 0;
                }
                // Eight arguments is the smallest accepted call. The Canvas is optional too, but
                // only by leaving it out, not by type.
                if (gen_param_count == 8 && (LuaDLL.Lua.lua_type(L, 1) == LuaTypes.LUA_TBOOLEAN) && (LuaDLL.Lua.lua_isnil(L, 2) || LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 3) || LuaDLL.Lua.lua_type(L, 3) == LuaTypes.LUA_TSTRING) && (LuaDLL.Lua.lua_isnil(L, 4) || LuaDLL.Lua.lua_type(L, 4) == LuaTypes.LUA_TSTRING) && translator.Assignable<System.Action>(L, 5) && translator.Assignable<System.Action>(L, 6) && translator.Assignable<System.Action<int>>(L, 7) && LuaDLL.Lua.lua_type(L, 8) == LuaTypes.LUA_TBOOLEAN)
                {
                    bool _showReset = LuaDLL.Lua.lua_toboolean(L, 1);
                    string _version = LuaDLL.Lua.lua_tostring(L, 2);
                    string _yearIntroduce = LuaDLL.Lua.lua_tostring(L, 3);
                    string _rightIntroduce = LuaDLL.Lua.lua_tostring(L, 4);
                    System.Action _quitAppAction = translator.GetDelegate<System.Action>(L, 5);
                    System.Action _resetGameAction = translator.GetDelegate<System.Action>(L, 6);
                    System.Action<int> _changeLanguage = translator.GetDelegate<System.Action<int>>(L, 7);
                    bool useGameVideo = LuaDLL.Lua.lua_toboolean(L, 8);
                    // With eight arguments the Canvas is null as well as all four trailing
                    // strings.
                    GameSettingManager.Show(_showReset, _version, _yearIntroduce, _rightIntroduce, _quitAppAction, _resetGameAction, _changeLanguage, useGameVideo, null, null, null, null, null);
                    return 0;
                }

            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            // Reached when no branch matched: fewer than 8 or more than 13 arguments, or a type
            // mismatch such as nil in position 1 or a number where a string is expected.
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to GameSettingManager.Show!");
        }

    }
}
