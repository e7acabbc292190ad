-- Redeems a code against the redeem server stand-in (see README: start it and set UNITY_STUB_NET).
local dialog = CS.RedeemCodeManager.Show(true, function(result) print("redeem result: " .. result) end)
local script = dialog:GetComponent(typeof(CS.RedeemCodeScript))
CS.UnityEngine.Player.Run(1)
script.inputBar.text = "135790"
script.submitBtn:GetComponent(typeof(CS.TORVILOR.MODULE.EventTriggerListener)):OnPointerClick(nil)
