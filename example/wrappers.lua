-- The game's modules through their generated wrappers: the settings panel, a click handler
-- added with UIExtFun's AddOnPointerClick, and a wrong call caught with pcall.
local GameObject, ES = CS.UnityEngine.GameObject, CS.UnityEngine.EventSystems
CS.GameSettingManager.Show(false, "https://example.com/privacy", "https://example.com/terms",
    "https://example.com/parents", nil, function() print("home") end, nil, false)
print("opened: " .. GameObject.Find("Canvas").transform:GetChild(0).name)

local trigger = GameObject("button"):AddComponent(typeof(ES.EventTrigger))
trigger:AddOnPointerClick(function() print("clicked") end)
trigger:OnPointerClick(ES.PointerEventData(ES.EventSystem.current))

print(pcall(CS.WJUtils.AddChild, "not a GameObject"))
