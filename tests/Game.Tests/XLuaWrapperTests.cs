/*
 * Runs Lua code in a fresh xLua environment per test and checks that C# types reached through CS
 * behave correctly: Texture2DIO, the settings panel, event-trigger clicks, the console log window,
 * WJUtils platform calls, the safe area and the daily bonus. The Lua helper runs a chunk and
 * returns its results, with Lua integers arriving as long and nil as null. Click sends a
 * pointer-click event to a GameObject, the path a UI button press takes. Dispose closes the Lua
 * environment before the base class resets the player.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;
using Xunit;

namespace Game.Tests
{
    public class XLuaWrapperTests : TestEnv
    {
        /// <summary>
        /// A new environment for each test instance, so Lua globals such as clicks do not carry
        /// over between tests.
        /// </summary>
        readonly LuaEnv env = new LuaEnv();

        public override void Dispose()
        {
            env.Dispose();
            base.Dispose();
        }

        object[] Lua(string code) { return env.DoString(code); }

        static void Click(GameObject go)
        {
            // Runs the pointerClickHandler of each handler on go, which triggers the console's
            // buttons and the click listener added from Lua.
            ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }

        [Fact]
        public void TextureIOLoadsZoomsAndSavesFromLua()
        {
            var src = new Texture2D(2, 2);
            // SetPixels fills rows from the bottom, left to right, so column 0 is red and column 1
            // blue in both rows.
            src.SetPixels(new[] { Color.red, Color.blue, Color.red, Color.blue });
            string inPath = Path.Combine(DataRoot, "in.png"), outPath = Path.Combine(DataRoot, "out", "zoomed.png");
            Directory.CreateDirectory(DataRoot);
            File.WriteAllBytes(inPath, src.EncodeToPNG());

            // The paths sit inside Lua long brackets so that backslashes in them are not read as
            // escapes.
            Lua($@"local IO = CS.Texture2DIO
                local t = IO.LoadTexture2DByIO([[{inPath}]])
                IO.SaveTexture(IO.ZoomTexture2D(t, 2), [[{outPath}]])");

            var back = new Texture2D(1, 1);
            Assert.True(back.LoadImage(File.ReadAllBytes(outPath)));
            // Zooming by 2 gives 4x4; (0, 3) lies in the red left half and (3, 0) in the blue
            // right half.
            Assert.Equal(4, back.width);
            Assert.Equal(4, back.height);
            Assert.Equal(Color.red, back.GetPixel(0, 3));
            Assert.Equal(Color.blue, back.GetPixel(3, 0));
            // A missing file returns nil to Lua, which reaches C# as null.
            Assert.Null(Lua("return CS.Texture2DIO.LoadTexture2DByIO('/no/such.png')")[0]);
        }

        [Fact]
        public void SettingsShowGoesThroughItsWrapperAndOpensThePanel()
        {
            // The panel is expected to open under this canvas, as the parent check below shows.
            var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            // The wrapper puts Show into the class table when the type is first touched; a type
            // reached by reflection has no such entry before its first lookup.
            Lua(@"local S = CS.GameSettingManager
                assert(rawget(S, 'Show'), 'Show not registered by its wrapper')
                S.Show(false, 'https://p', 'https://t', 'https://f', nil, function() end, nil, false)");
            var panel = Object.FindObjectOfType<GameSettingPanelScript>();
            Assert.NotNull(panel);
            Assert.Same(canvas.transform, panel.transform.parent);
            Assert.True(panel.gameObject.activeInHierarchy);
        }

        [Fact]
        public void PointerClickAddedFromLuaRunsOnClick()
        {
            var go = new GameObject("btn", typeof(RectTransform));
            var listenerGo = new GameObject("listener");
            // Exposes both objects to Lua as the globals go and lgo.
            env.Global.Set("go", go);
            env.Global.Set("lgo", listenerGo);
            Lua(@"clicks, downs = 0, 0
                local et = go:AddComponent(typeof(CS.UnityEngine.EventSystems.EventTrigger))
                et:AddOnPointerClick(function() clicks = clicks + 1 end)
                -- a subclass without its own wrapper reaches the base wrapper's AddOn*
                CS.TORVILOR.MODULE.EventTriggerListener.Get(lgo):AddOnPointerDown(function() downs = downs + 1 end)");
            // Two clicks on go and one pointer-down on the listener make the counts 2 and 1.
            Click(go);
            Click(go);
            ExecuteEvents.Execute(listenerGo, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
            Assert.Equal(new object[] { 2L, 1L }, Lua("return clicks, downs"));
        }

        [Fact]
        public void ConsoleKeepsScriptLogLinesAndItsButtonsClearAndClose()
        {
            // The log lists are static and outlive a test, so they are emptied first.
            ConsoleLogWindow.m_logEntries.Clear();
            ConsoleLogWindow.m_logTypeEntries.Clear();
            var go = new GameObject("console");
            // The component is added while its object is inactive, so its four references are set
            // before Unity runs its Awake and OnEnable on activation.
            go.SetActive(false);
            var console = go.AddComponent<ConsoleLogWindow>();
            console.panelGo = new GameObject("panel");
            console.contentGo = new GameObject("content");
            console.clearBtn = new GameObject("clear").AddComponent<Button>();
            console.closeBtn = new GameObject("close").AddComponent<Button>();
            go.SetActive(true);
            Assert.False(console.panelGo.activeSelf);

            Lua(@"print('hello from lua')
                CS.UnityEngine.Debug.LogError('broken')
                CS.UnityEngine.GameObject.Find('console'):GetComponent(typeof(CS.ConsoleLogWindow)):SetVisible(true)");
            // Lua print lines are stored with a LUA: prefix, and m_logTypeEntries runs parallel to
            // m_logEntries, index for index.
            Assert.Contains("LUA: hello from lua", ConsoleLogWindow.m_logEntries);
            Assert.Equal(LogType.Error, ConsoleLogWindow.m_logTypeEntries[ConsoleLogWindow.m_logEntries.IndexOf("broken")]);
            Assert.True(console.panelGo.activeSelf);
            var lines = console.contentGo.GetComponentsInChildren<Text>();
            Assert.Equal(new[] { "LUA: hello from lua", "broken" }, System.Array.ConvertAll(lines, t => t.text));
            // Ordinary lines are shown white and errors red.
            Assert.Equal(new[] { Color.white, Color.red }, System.Array.ConvertAll(lines, t => t.color));
            Assert.Equal(new object[] { true, 2L }, Lua("return CS.UnityEngine.GameObject.Find('console'):GetComponent(typeof(CS.ConsoleLogWindow)).m_IsVisible, CS.ConsoleLogWindow.m_logEntries.Count"));

            Click(console.closeBtn.gameObject);
            Assert.False(console.panelGo.activeSelf);
            // Clear empties both static lists, and the Tick has to run before the content's child
            // count reads 0.
            Click(console.clearBtn.gameObject);
            Assert.Empty(ConsoleLogWindow.m_logEntries);
            Assert.Empty(ConsoleLogWindow.m_logTypeEntries);
            Player.Tick();
            Assert.Equal(0, console.contentGo.transform.childCount);
        }

        [Fact]
        public void PcallCatchesWrongArgumentsAndTheScriptGoesOn()
        {
            // The gsub in the loop cuts each error's chunk-and-line prefix before the messages are
            // joined, so only the wrapper's text is compared.
            var r = Lua(@"local out = {}
                for _, call in ipairs({
                    function() CS.GameSettingManager.Show(1) end,
                    function() CS.WJUtils.AddChild(1) end,
                    function() CS.Texture2DIO.ZoomTexture2D('x') end,
                    function() CS.TORVILOR.MODULE.DailyBonusManager.Show(1) end,
                    function() CS.WJUtils() end,
                }) do
                    local ok, err = pcall(call)
                    out[#out + 1] = tostring(ok) .. ':' .. err:gsub('^.-:%d+: ', '')
                end
                return table.concat(out, '|')");
            Assert.Equal("false:invalid arguments to GameSettingManager.Show!|false:invalid arguments to WJUtils.AddChild!"
                + "|false:invalid arguments to Texture2DIO.ZoomTexture2D!|false:invalid arguments to DailyBonusManager.Show!"
                + "|false:WJUtils does not have a constructor!", r[0]);
            // Without pcall the same kind of error escapes DoString as a LuaException.
            var e = Assert.Throws<LuaException>(() => Lua("CS.WJUtils.CallAction_Void('x')"));
            Assert.Contains("invalid arguments to WJUtils.CallAction_Void!", e.Message);
        }

        [Fact]
        public void PlatformFunctionsReachTheirWorkFromLua()
        {
            // CallAction_Retstr(148) below is expected to return the value stored here under key
            // 148.
            WJUtils.Settings.RemoteConfig[148] = "{\"rate\":1}";
            var r = Lua(@"local W = CS.WJUtils
                local got
                W.CallAction_Void_Callback(7, 1, 'ask', function(action, result) got = action .. '=' .. result end)
                W.Native_Callback('done')
                local p = W.CreateAnsi('ansi text')
                local s = W.AnsiToStr(p)
                W.ReleaseAnsi(p)
                local root = CS.UnityEngine.GameObject('root')
                local child = W.AddChild(root, CS.UnityEngine.GameObject('leaf'))
                local deep = W.AddChild(child, CS.UnityEngine.GameObject('deeper'))
                local panel = W.InstantiatePrefab('RedeemCodeP', root)
                return got, s, W.CallAction_Retstr(148), W.FindGameObjectByName(root, 'deeper') == nil,
                    W.FindGameObjectByNameInAllChildren(root, 'deeper') == deep, panel.transform.parent == root.transform");
            // The Native_Callback result reaches the callback registered for action 7,
            // FindGameObjectByName does not find a grandchild but
            // FindGameObjectByNameInAllChildren does, and the prefab is parented under root.
            Assert.Equal(new object[] { "7=done", "ansi text", "{\"rate\":1}", true, true, true }, r);
            // This class's Dispose does not restore settings, so the test puts RemoteConfig back
            // itself.
            WJUtils.Settings.Restore();
        }

        [Fact]
        public void SmallWrappersAndDailyBonusTablesReachTheirTypes()
        {
            // With a safe area 1000 high IsNotchScreen reads true; with 1080, set at the end, it
            // reads false.
            Player.SafeArea = new Rect(0, 0, 1920, 1000);
            TORVILOR.MODULE.DailyBonus.C.SetItemGot();
            var cam = new GameObject("cam").AddComponent<Camera>();
            env.Global.Set("cam", cam);
            var r = Lua(@"local sa = CS.Crystal.SafeArea()
                sa.Sim = CS.Crystal.SafeArea.SimDevice.iPhoneX
                -- already claimed today: Show takes the tables as arrays and returns nil
                local shown = CS.TORVILOR.MODULE.DailyBonusManager.Show({}, {}, {1, 2, 3}, 'UI', nil, nil)
                local go = CS.UnityEngine.GameObject('daily')
                go:AddComponent(typeof(CS.UnityEngine.Canvas))
                local s = go:AddComponent(typeof(CS.TORVILOR.MODULE.DailyBonus.DailyBonusMainScript))
                s.LayerName = 'Popup'
                s.coinNums = {5, 10}
                s:SetCamera(cam)
                return sa.Sim == CS.Crystal.SafeArea.SimDevice.iPhoneX, CS.Crystal.SafeArea.IsNotchScreen(), shown == nil,
                    s.LayerName, s.coinNums[1], go:GetComponent(typeof(CS.UnityEngine.Canvas)).worldCamera == cam");
            // coinNums[1] reads 10 because xLua indexes a C# array from 0; the last value checks
            // that SetCamera set the canvas's worldCamera.
            Assert.Equal(new object[] { true, true, true, "Popup", 10L, true }, r);
            Player.SafeArea = new Rect(0, 0, 1920, 1080);
            Assert.Equal(false, Lua("return CS.Crystal.SafeArea.IsNotchScreen()")[0]);
        }
    }
}
