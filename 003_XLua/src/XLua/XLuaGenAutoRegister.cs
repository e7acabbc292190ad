using System;
using XLua;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Registers the generated wrappers with every new LuaEnv, so Lua reaches these types through
    /// them; each wrapper's __Register runs the first time its type is used.
    /// </summary>
    public class XLua_Gen_Initer_Register__
    {
        static XLua_Gen_Initer_Register__()
        {
            XLua.LuaEnv.AddIniter(Init);
        }

        static void Init(LuaEnv luaenv, ObjectTranslator translator)
        {
            translator.DelayWrapLoader(typeof(ConsoleLogWindow), ConsoleLogWindowWrap.__Register);
            translator.DelayWrapLoader(typeof(Crystal.SafeArea), CrystalSafeAreaWrap.__Register);
            translator.DelayWrapLoader(typeof(TORVILOR.MODULE.DailyBonusManager), DailyBonusManagerWrap.__Register);
            translator.DelayWrapLoader(typeof(GameSettingManager), GameSettingManagerWrap.__Register);
            translator.DelayWrapLoader(typeof(TORVILOR.MODULE.DailyBonus.DailyBonusMainScript), LIBIIMODULEDailyBonusDailyBonusMainScriptWrap.__Register);
            translator.DelayWrapLoader(typeof(Texture2DIO), Texture2DIOWrap.__Register);
            translator.DelayWrapLoader(typeof(UIExtFun), UIExtFunWrap.__Register);
            translator.DelayWrapLoader(typeof(UnityEngine.EventSystems.EventTrigger), UnityEngineEventSystemsEventTriggerWrap.__Register);
            translator.DelayWrapLoader(typeof(WJUtils), WJUtilsWrap.__Register);
        }
    }
}
