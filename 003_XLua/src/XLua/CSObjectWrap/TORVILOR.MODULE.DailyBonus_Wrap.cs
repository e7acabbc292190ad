/*
 * Exposes the DailyBonusMainScript component to Lua through xLua. __Register fills the instance
 * metatable and the class table for one Lua state, and after that each static callback below is
 * handed only the raw state pointer when a script touches a member. The accessors share one shape:
 * find the ObjectTranslator for that state, take the C# receiver from stack index 1, then either
 * push the member's value and return 1 (getters) or convert the value at index 2, store it and
 * return 0 (setters). SetCamera is the only method, and __CreateInstance backs the class table's
 * constructor call. Each C# exception is caught and raised in the calling script as a Lua error.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
	/// <summary>
	/// Lua binding for TORVILOR.MODULE.DailyBonus.DailyBonusMainScript. Each entry point takes the
	/// Lua state, reads its arguments from the Lua stack and returns how many values it pushed
	/// back. Scripts reach the members as panel:SetCamera(cam), panel.days and panel.days = x. Only
	/// the names registered in __Register are visible to Lua, and they are case-sensitive, so
	/// renaming a C# member or one of these strings breaks every script that uses the old name.
	/// </summary>
	public class LIBIIMODULEDailyBonusDailyBonusMainScriptWrap
	{
		public static void __Register(IntPtr L)
		{
			// The translator is kept per Lua state, so it is found from L. Every callback below
			// repeats this lookup because each is handed nothing but L.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// The entries added between BeginObjectRegister and EndObjectRegister apply to
			// instances of this type pushed to Lua. They do not apply to the class table, which is
			// filled later.
			System.Type type = typeof(TORVILOR.MODULE.DailyBonus.DailyBonusMainScript);
			// Among the counts passed here are 1 method, 33 getters and 33 setters, matching the
			// registrations below. When a member is added or removed, the matching count should
			// change with it.
			Utils.BeginObjectRegister(type, L, translator, 0, 1, 33, 33, -1);
			// SetCamera is registered in the method slot. A call written panel:SetCamera(cam)
			// therefore puts the panel at index 1 and the camera at index 2.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetCamera", _m_SetCamera);
			// Each of the 33 getter names has a setter of the same name further down, so every
			// exposed field is both readable and writable. A name in one list only would make that
			// field read-only or write-only from Lua.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "LayerName", _g_get_LayerName);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "blockBg", _g_get_blockBg);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "itemBg", _g_get_itemBg);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "boxAnim", _g_get_boxAnim);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "boxCloseBtn", _g_get_boxCloseBtn);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "successParticle", _g_get_successParticle);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "boxGetMoreBtn", _g_get_boxGetMoreBtn);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "boxGiftRoot", _g_get_boxGiftRoot);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "boxPanel", _g_get_boxPanel);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "boxPanelTitle", _g_get_boxPanelTitle);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "boxThanksBtn", _g_get_boxThanksBtn);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "boxCoinText", _g_get_boxCoinText);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "charRoot", _g_get_charRoot);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "closeBtn", _g_get_closeBtn);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "dayPanel", _g_get_dayPanel);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "days", _g_get_days);
			// DoGiftToLoot is a delegate, unlike most of the UI references around it. Reading it
			// gives Lua whatever delegate the component currently holds.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "DoGiftToLoot", _g_get_DoGiftToLoot);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "fingerHint", _g_get_fingerHint);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "getMoreBtn", _g_get_getMoreBtn);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "giftItem", _g_get_giftItem);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "giftPanel", _g_get_giftPanel);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "giftRoot", _g_get_giftRoot);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "itemIcons", _g_get_itemIcons);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "boxGiftIcons", _g_get_boxGiftIcons);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "coinNums", _g_get_coinNums);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "panelMask", _g_get_panelMask);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "panelTitle", _g_get_panelTitle);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "thanksBtn", _g_get_thanksBtn);
			// These four names also hold delegates, of the types set in their setters: Action,
			// Action<int>, Action<int, int> and Action<int>.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "OnDailyPanelClose", _g_get_OnDailyPanelClose);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "OnStartPlayGetFreeRewardVideo", _g_get_OnStartPlayGetFreeRewardVideo);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "OnSaveGiftClaimed", _g_get_OnSaveGiftClaimed);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "OnVideoPlayed", _g_get_OnVideoPlayed);
			// isLandscape is the only plain bool in the getter list, and LayerName is the only
			// string. Both use direct Lua push calls instead of the translator.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "isLandscape", _g_get_isLandscape);
			// Setters receive the receiver at index 1 and the assigned value at index 2. For
			// example, panel.closeBtn = g runs _s_set_closeBtn with g at index 2.
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "LayerName", _s_set_LayerName);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "blockBg", _s_set_blockBg);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "itemBg", _s_set_itemBg);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "boxAnim", _s_set_boxAnim);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "boxCloseBtn", _s_set_boxCloseBtn);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "successParticle", _s_set_successParticle);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "boxGetMoreBtn", _s_set_boxGetMoreBtn);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "boxGiftRoot", _s_set_boxGiftRoot);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "boxPanel", _s_set_boxPanel);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "boxPanelTitle", _s_set_boxPanelTitle);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "boxThanksBtn", _s_set_boxThanksBtn);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "boxCoinText", _s_set_boxCoinText);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "charRoot", _s_set_charRoot);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "closeBtn", _s_set_closeBtn);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "dayPanel", _s_set_dayPanel);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "days", _s_set_days);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "DoGiftToLoot", _s_set_DoGiftToLoot);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "fingerHint", _s_set_fingerHint);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "getMoreBtn", _s_set_getMoreBtn);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "giftItem", _s_set_giftItem);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "giftPanel", _s_set_giftPanel);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "giftRoot", _s_set_giftRoot);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "itemIcons", _s_set_itemIcons);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "boxGiftIcons", _s_set_boxGiftIcons);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "coinNums", _s_set_coinNums);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "panelMask", _s_set_panelMask);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "panelTitle", _s_set_panelTitle);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "thanksBtn", _s_set_thanksBtn);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "OnDailyPanelClose", _s_set_OnDailyPanelClose);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "OnStartPlayGetFreeRewardVideo", _s_set_OnStartPlayGetFreeRewardVideo);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "OnSaveGiftClaimed", _s_set_OnSaveGiftClaimed);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "OnVideoPlayed", _s_set_OnVideoPlayed);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "isLandscape", _s_set_isLandscape);
			// Closes the instance registration, passing null for every trailing argument.
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
			// Registers __CreateInstance as the handler for calling the class table itself, as in
			// CS.TORVILOR.MODULE.DailyBonus.DailyBonusMainScript(). The two zero counts mean no
			// static getters or setters are exposed.
			Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			// Finishes the class table begun on the previous line. Until it runs, the constructor
			// is not reachable from this state.
			Utils.EndClassRegister(type, L, translator);
		}

		/// <summary>
		/// Constructor entry for Lua. It accepts only a call with no user arguments, creates the
		/// component with new, and pushes it as the single return value. Any other argument count
		/// ends in the error at the bottom.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int __CreateInstance(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// A stack top of exactly 1 means only the value at index 1 is present, so no
				// arguments were given. For example, a call with one argument, such as Foo(5),
				// leaves a top of 2. That call skips this branch and reaches the invalid-arguments
				// error.
				if (LuaAPI.lua_gettop(L) == 1)
				{
					TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = new TORVILOR.MODULE.DailyBonus.DailyBonusMainScript();
					// The new object goes back to Lua through the translator, and returning 1
					// tells Lua one value was pushed.
					translator.Push(L, obj);
					return 1;
				}
			}
			catch (Exception e)
			{
				// Concatenating e calls e.ToString(), so the Lua error text carries the exception
				// type, its message and the C# stack trace.
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			// Only reached when the argument count check fails. The message names the constructor
			// so the script author can see which call was rejected.
			return LuaAPI.luaL_error(L, "invalid arguments to TORVILOR.MODULE.DailyBonus.DailyBonusMainScript constructor!");
		}

		/// <summary>
		/// Binding for SetCamera(Camera). It reads the receiver and one Camera argument, forwards
		/// them, and pushes nothing back.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_SetCamera(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// The receiver is cast straight to the panel type. If SetCamera is called with dot
				// syntax, the camera lands at index 1 instead, this cast throws, and the catch
				// reports it as a Lua error.
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				// Index 2 is converted through the translator to UnityEngine.Camera before the
				// call.
				UnityEngine.Camera arg0 = (UnityEngine.Camera)translator.GetObject(L, 2, typeof(UnityEngine.Camera));
				obj.SetCamera(arg0);
				// Returns 0 because SetCamera pushes nothing, so the Lua call yields no values.
				return 0;
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
		}

		/// <summary>
		/// Getter for LayerName. It pushes a native Lua string rather than a wrapped C# object, so
		/// scripts can compare it with == or concatenate it with ...
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_LayerName(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				LuaAPI.lua_pushstring(L, obj.LayerName);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			// The return of 1 sits after the try so that the catch path can return luaL_error's
			// result instead. Here it tells Lua that one value, the string, was pushed.
			return 1;
		}

		/// <summary>
		/// Getter for blockBg, a Sprite according to its setter. The object goes back through the
		/// translator, so Lua holds a reference to the same Sprite the component uses.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_blockBg(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.blockBg);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for itemBg, the second Sprite field. It works like blockBg.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_itemBg(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.itemBg);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for boxAnim, a Spine SkeletonGraphic according to its setter. Lua can call the
		/// component's own members on the returned object.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_boxAnim(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.boxAnim);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for boxCloseBtn, typed as UnityEngine.UI.Graphic in its setter rather than as a
		/// Button.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_boxCloseBtn(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.boxCloseBtn);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for successParticle, a SortLayerHelperScript. The object is pushed as is, with no
		/// conversion.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_successParticle(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.successParticle);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for boxGetMoreBtn. Like boxAnim and getMoreBtn, it is a SkeletonGraphic.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_boxGetMoreBtn(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.boxGetMoreBtn);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for boxGiftRoot, a RectTransform. Lua receives the transform itself, not a copy
		/// of its position.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_boxGiftRoot(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.boxGiftRoot);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for boxPanel, a whole GameObject. Scripts can call SetActive and similar members
		/// on it directly.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_boxPanel(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.boxPanel);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for boxPanelTitle, a UnityEngine.UI.Text. Changing .text on the returned object
		/// from Lua updates that label.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_boxPanelTitle(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.boxPanelTitle);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for boxThanksBtn. Despite the name, the setter types it as a Text, not a button
		/// component.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_boxThanksBtn(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.boxThanksBtn);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for boxCoinText, a Text label, returned through the translator like the other
		/// Text fields.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_boxCoinText(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.boxCoinText);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for charRoot, a RectTransform.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_charRoot(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.charRoot);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for closeBtn, a Graphic, the same type as boxCloseBtn.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_closeBtn(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.closeBtn);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for dayPanel, a CanvasGroup. Scripts can adjust properties such as alpha or
		/// interactable on it.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_dayPanel(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.dayPanel);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for days, an array of BonusItemScript. The array is pushed through the translator
		/// as a C# object, not built into a Lua table here.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_days(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.days);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for DoGiftToLoot. It hands Lua the Action&lt;Graphic&gt; currently stored, which
		/// may be one set earlier by a Lua function through the setter.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_DoGiftToLoot(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.DoGiftToLoot);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for fingerHint, a FingerHintScript component.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_fingerHint(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.fingerHint);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for getMoreBtn, another SkeletonGraphic.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_getMoreBtn(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.getMoreBtn);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for giftItem, a RawImage according to its setter.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_giftItem(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.giftItem);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for giftPanel, a GameObject like boxPanel.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_giftPanel(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.giftPanel);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for giftRoot, a RectTransform.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_giftRoot(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.giftRoot);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for itemIcons, a Texture2D array. Like days, it is pushed as the C# array object.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_itemIcons(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.itemIcons);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for boxGiftIcons, the second Texture2D array, handled the same way as itemIcons.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_boxGiftIcons(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.boxGiftIcons);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for coinNums, an int array. It goes back through the translator as the array
		/// object, not as a Lua table of numbers.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_coinNums(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.coinNums);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for panelMask, a RectTransform.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_panelMask(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.panelMask);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for panelTitle, a Text label.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_panelTitle(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.panelTitle);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for thanksBtn, which the setter also types as a Text.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_thanksBtn(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.thanksBtn);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for OnDailyPanelClose, a parameterless Action.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_OnDailyPanelClose(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.OnDailyPanelClose);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for OnStartPlayGetFreeRewardVideo, an Action&lt;int&gt;.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_OnStartPlayGetFreeRewardVideo(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.OnStartPlayGetFreeRewardVideo);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for OnSaveGiftClaimed, an Action&lt;int, int&gt;.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_OnSaveGiftClaimed(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.OnSaveGiftClaimed);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for OnVideoPlayed, an Action&lt;int&gt;.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_OnVideoPlayed(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				translator.Push(L, obj.OnVideoPlayed);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Getter for isLandscape. It uses lua_pushboolean, so Lua sees a real true or false.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _g_get_isLandscape(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				LuaAPI.lua_pushboolean(L, obj.isLandscape);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		/// <summary>
		/// Setter for LayerName. lua_tostring follows Lua's string conversion, so assigning the
		/// number 5 stores the string "5".
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_LayerName(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.LayerName = LuaAPI.lua_tostring(L, 2);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for blockBg. The value at index 2 is converted to Sprite through the translator
		/// and then cast. Any exception during conversion or assignment is caught below.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_blockBg(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.blockBg = (UnityEngine.Sprite)translator.GetObject(L, 2, typeof(UnityEngine.Sprite));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for itemBg. It converts the incoming value to Sprite, in the same way as blockBg.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_itemBg(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.itemBg = (UnityEngine.Sprite)translator.GetObject(L, 2, typeof(UnityEngine.Sprite));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for boxAnim. The value is converted to Spine.Unity.SkeletonGraphic, so the Spine
		/// runtime assembly must be loaded for this type.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_boxAnim(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.boxAnim = (Spine.Unity.SkeletonGraphic)translator.GetObject(L, 2, typeof(Spine.Unity.SkeletonGraphic));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for boxCloseBtn. It accepts any value the translator converts to
		/// UnityEngine.UI.Graphic.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_boxCloseBtn(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.boxCloseBtn = (UnityEngine.UI.Graphic)translator.GetObject(L, 2, typeof(UnityEngine.UI.Graphic));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for successParticle. It converts the value to SortLayerHelperScript.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_successParticle(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.successParticle = (TORVILOR.MODULE.SortLayerHelperScript)translator.GetObject(L, 2, typeof(TORVILOR.MODULE.SortLayerHelperScript));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for boxGetMoreBtn. It converts the value to SkeletonGraphic.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_boxGetMoreBtn(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.boxGetMoreBtn = (Spine.Unity.SkeletonGraphic)translator.GetObject(L, 2, typeof(Spine.Unity.SkeletonGraphic));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for boxGiftRoot. It converts the value to RectTransform.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_boxGiftRoot(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.boxGiftRoot = (UnityEngine.RectTransform)translator.GetObject(L, 2, typeof(UnityEngine.RectTransform));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for boxPanel. It converts the value to GameObject and replaces the panel
		/// reference the component holds.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_boxPanel(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.boxPanel = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for boxPanelTitle. It converts the value to Text.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_boxPanelTitle(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.boxPanelTitle = (UnityEngine.UI.Text)translator.GetObject(L, 2, typeof(UnityEngine.UI.Text));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for boxThanksBtn. It converts the value to Text.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_boxThanksBtn(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.boxThanksBtn = (UnityEngine.UI.Text)translator.GetObject(L, 2, typeof(UnityEngine.UI.Text));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for boxCoinText. It converts the value to Text.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_boxCoinText(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.boxCoinText = (UnityEngine.UI.Text)translator.GetObject(L, 2, typeof(UnityEngine.UI.Text));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for charRoot. It converts the value to RectTransform.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_charRoot(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.charRoot = (UnityEngine.RectTransform)translator.GetObject(L, 2, typeof(UnityEngine.RectTransform));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for closeBtn. It converts the value to Graphic.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_closeBtn(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.closeBtn = (UnityEngine.UI.Graphic)translator.GetObject(L, 2, typeof(UnityEngine.UI.Graphic));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for dayPanel. It converts the value to CanvasGroup.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_dayPanel(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.dayPanel = (UnityEngine.CanvasGroup)translator.GetObject(L, 2, typeof(UnityEngine.CanvasGroup));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for days. The value at index 2 is requested as BonusItemScript[], and the whole
		/// field is replaced rather than edited element by element.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_days(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.days = (TORVILOR.MODULE.DailyBonus.BonusItemScript[])translator.GetObject(L, 2, typeof(TORVILOR.MODULE.DailyBonus.BonusItemScript[]));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for DoGiftToLoot. GetDelegate turns the Lua value into a C#
		/// Action&lt;Graphic&gt;.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_DoGiftToLoot(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				// Plain assignment replaces any delegate stored before, so only the most recent
				// handler is kept. When C# invokes it, the Graphic arrives as the Lua function's
				// single argument.
				obj.DoGiftToLoot = translator.GetDelegate<System.Action<UnityEngine.UI.Graphic>>(L, 2);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for fingerHint. It converts the value to FingerHintScript.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_fingerHint(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.fingerHint = (TORVILOR.MODULE.DailyBonus.FingerHintScript)translator.GetObject(L, 2, typeof(TORVILOR.MODULE.DailyBonus.FingerHintScript));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for getMoreBtn. It converts the value to SkeletonGraphic.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_getMoreBtn(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.getMoreBtn = (Spine.Unity.SkeletonGraphic)translator.GetObject(L, 2, typeof(Spine.Unity.SkeletonGraphic));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for giftItem. It converts the value to RawImage.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_giftItem(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.giftItem = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for giftPanel. It converts the value to GameObject.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_giftPanel(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.giftPanel = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for giftRoot. It converts the value to RectTransform.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_giftRoot(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.giftRoot = (UnityEngine.RectTransform)translator.GetObject(L, 2, typeof(UnityEngine.RectTransform));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for itemIcons. The value at index 2 is requested as Texture2D[] and replaces the
		/// whole array field.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_itemIcons(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.itemIcons = (UnityEngine.Texture2D[])translator.GetObject(L, 2, typeof(UnityEngine.Texture2D[]));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for boxGiftIcons. It requests Texture2D[], in the same way as itemIcons.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_boxGiftIcons(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.boxGiftIcons = (UnityEngine.Texture2D[])translator.GetObject(L, 2, typeof(UnityEngine.Texture2D[]));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for coinNums. The value at index 2 is requested as int[] and replaces the whole
		/// field.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_coinNums(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.coinNums = (int[])translator.GetObject(L, 2, typeof(int[]));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for panelMask. It converts the value to RectTransform.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_panelMask(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.panelMask = (UnityEngine.RectTransform)translator.GetObject(L, 2, typeof(UnityEngine.RectTransform));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for panelTitle. It converts the value to Text.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_panelTitle(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.panelTitle = (UnityEngine.UI.Text)translator.GetObject(L, 2, typeof(UnityEngine.UI.Text));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for thanksBtn. It converts the value to Text.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_thanksBtn(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.thanksBtn = (UnityEngine.UI.Text)translator.GetObject(L, 2, typeof(UnityEngine.UI.Text));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for OnDailyPanelClose. The Lua value becomes a parameterless Action, so the Lua
		/// function is called with no arguments.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_OnDailyPanelClose(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.OnDailyPanelClose = translator.GetDelegate<System.Action>(L, 2);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for OnStartPlayGetFreeRewardVideo. It wraps the Lua value as an
		/// Action&lt;int&gt;.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_OnStartPlayGetFreeRewardVideo(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				// When C# invokes this delegate, the Lua function receives one integer. Assigning
				// again replaces the earlier handler.
				obj.OnStartPlayGetFreeRewardVideo = translator.GetDelegate<System.Action<int>>(L, 2);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for OnSaveGiftClaimed. It wraps the Lua value as an Action&lt;int, int&gt;.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_OnSaveGiftClaimed(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				// A handler written as function(a, b) gets both integers in order. For example, an
				// invoke with (3, 100) calls it with a = 3 and b = 100.
				obj.OnSaveGiftClaimed = translator.GetDelegate<System.Action<int, int>>(L, 2);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for OnVideoPlayed. It wraps the Lua value as an Action&lt;int&gt;, in the same
		/// way as OnStartPlayGetFreeRewardVideo.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_OnVideoPlayed(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				obj.OnVideoPlayed = translator.GetDelegate<System.Action<int>>(L, 2);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		/// <summary>
		/// Setter for isLandscape. It uses Lua truthiness rather than a type check.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _s_set_isLandscape(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				TORVILOR.MODULE.DailyBonus.DailyBonusMainScript obj = (TORVILOR.MODULE.DailyBonus.DailyBonusMainScript)translator.FastGetCSObj(L, 1);
				// Under lua_toboolean only nil and false give false. Assigning 0 or an empty
				// string therefore stores true.
				obj.isLandscape = LuaAPI.lua_toboolean(L, 2);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}
	}
}
