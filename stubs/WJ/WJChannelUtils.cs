// Stand-in for the WJ platform SDK's WJChannelUtils (per-channel answers) and its CBMyAction enum
// (native action ids for WJUtils.CallAction_*). The language and the forced free item come from
// WJUtils.Settings.
using System;
using UnityEngine;

public static class WJChannelUtils
{
    // Settings.Language parsed as a SystemLanguage name (case ignored); English when it is not one.
    public static SystemLanguage GetLanguageByChannel()
    {
        SystemLanguage lang;
        return Enum.TryParse(WJUtils.Settings.Language, true, out lang) && Enum.IsDefined(typeof(SystemLanguage), lang)
            ? lang : SystemLanguage.English;
    }

    public static bool IsForceGetFreeItem() { return WJUtils.Settings.ForceGetFreeItem; }
}

// The real ids are the device SDK's; the stand-in only needs distinct values.
public enum CBMyAction
{
    GO_CMAIL = 1,
}
