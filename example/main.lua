-- Calls into the game's daily-bonus rules through the CS table.
local C = CS.TORVILOR.MODULE.DailyBonus.C
print("day 1 is called: " .. C.GetNameOfDay(0))
print("can claim today: " .. tostring(C.IsShouldClaimed()))
CS.UnityEngine.Debug.Log("claimed days so far: " .. C.GotDayInx + 1)
