/*
 * Exposes UnityEngine.EventSystems.EventTrigger to Lua through xLua. __Register builds the
 * Lua-side tables for the type: it binds each Lua-visible method name to a static callback, adds a
 * getter and setter for triggers, and adds a class table whose constructor always raises an error.
 * Every callback follows the same path. It finds the ObjectTranslator for the calling Lua state,
 * reads the EventTrigger from stack slot 1 and the argument from slot 2, calls the C# member, and
 * returns how many values it left for Lua. Exceptions become Lua errors. The AddOn* entries route
 * to UIExtFun with the trigger as first argument, and AddOnMove picks between two delegate types
 * at run time.
 */
using System;
using System.Collections.Generic;
using XLua;
using RealStatePtr = System.IntPtr;
using LuaAPI = XLua.LuaDLL.Lua;
namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    /// <summary>
    /// Holds only static callbacks and keeps no state between calls, so each callback must look up
    /// the translator for the Lua state it was invoked on.
    /// </summary>
    public class UnityEngineEventSystemsEventTriggerWrap
    {
		
		/// <summary>
		/// Empty instance constructor; no member of this class uses an instance.
		/// </summary>
		public UnityEngineEventSystemsEventTriggerWrap()
		{
		}
		
		/// <summary>
		/// Has to run for a Lua state before Lua code in that state can reach EventTrigger members.
		/// The object-side registration (methods, getter, setter) is opened and closed before the
		/// class-side registration opens, and each Begin call is matched by its End call.
		/// </summary>
		public static void __Register(System.IntPtr L)
        {
        	// Each Lua state has its own translator, and the pool maps L to it. The same lookup is
        	// repeated at the top of every callback because a callback receives nothing but L.
        	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(UnityEngine.EventSystems.EventTrigger);
			// The counts mirror the registrations below: 0 metamethods, 34 methods (the 34
			// METHOD_IDX lines that follow), 1 getter and 1 setter. When an entry is added or
			// removed, these numbers should be changed with it.
			Utils.BeginObjectRegister(type, L, translator, 0, 34, 1, 1, -1);
			
			// Plain instance methods of EventTrigger. From Lua they are called with colon syntax,
			// as in obj:OnPointerEnter(data). That puts the trigger in stack slot 1 and the event
			// data in slot 2, which is the layout every _m_On* callback reads.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnPointerEnter", _m_OnPointerEnter);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnPointerExit", _m_OnPointerExit);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnDrag", _m_OnDrag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnDrop", _m_OnDrop);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnPointerDown", _m_OnPointerDown);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnPointerUp", _m_OnPointerUp);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnPointerClick", _m_OnPointerClick);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnSelect", _m_OnSelect);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnDeselect", _m_OnDeselect);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnScroll", _m_OnScroll);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnMove", _m_OnMove);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnUpdateSelected", _m_OnUpdateSelected);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnInitializePotentialDrag", _m_OnInitializePotentialDrag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnBeginDrag", _m_OnBeginDrag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnEndDrag", _m_OnEndDrag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnSubmit", _m_OnSubmit);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnCancel", _m_OnCancel);
			// The AddOn* names are bound to UIExtFun helpers rather than to members of
			// EventTrigger. Each callback passes the trigger as the first argument, so from Lua
			// they look and are called like ordinary methods on the trigger.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnPointerEnter", _m_AddOnPointerEnter);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnPointerExit", _m_AddOnPointerExit);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnPointerDown", _m_AddOnPointerDown);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnPointerUp", _m_AddOnPointerUp);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnPointerClick", _m_AddOnPointerClick);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnDrag", _m_AddOnDrag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnDrop", _m_AddOnDrop);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnScroll", _m_AddOnScroll);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnSelect", _m_AddOnSelect);
			// The Lua name here is AddOnUpdateSelect, spelled differently from the
			// OnUpdateSelected entry above. Lua code must use exactly this spelling to reach
			// _m_AddOnUpdateSelect.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnUpdateSelect", _m_AddOnUpdateSelect);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnDeselect", _m_AddOnDeselect);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnMove", _m_AddOnMove);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnSubmit", _m_AddOnSubmit);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnCancel", _m_AddOnCancel);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnInitializePotentialDrag", _m_AddOnInitializePotentialDrag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnBeginDrag", _m_AddOnBeginDrag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnEndDrag", _m_AddOnEndDrag);
			
			
			// triggers is exposed as a property. Reading obj.triggers from Lua goes to
			// _g_get_triggers, and assigning to it goes to _s_set_triggers, under the same key in
			// the getter and setter tables.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "triggers", _g_get_triggers);
			
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "triggers", _s_set_triggers);
			
			
			// The five nulls supply none of the optional index handlers and no base type, so Lua
			// sees exactly the methods and the one property registered above.
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

			// Opens the class-side table with __CreateInstance as its constructor, so calling
			// EventTrigger(...) from Lua lands in the error callback below. The two zeros match
			// the absence of any static getter or setter registrations between this call and
			// EndClassRegister.
			Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
			// Closes the class registration; from here the type is reachable from Lua code running
			// in this state.
			Utils.EndClassRegister(type, L, translator);
        }
		
		
        
		/// <summary>
		/// Marks the method as a native callback of the lua_CSFunction delegate type, which AOT
		/// builds such as IL2CPP need before a static C# method can be handed to the native Lua
		/// library. Every callback in this class carries the same attribute.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            // Always raises a Lua error, so no EventTrigger can be constructed from Lua through
            // the class table. The int return only satisfies the lua_CSFunction signature.
            return LuaAPI.luaL_error(L, "UnityEngine.EventSystems.EventTrigger does not have a constructor!");
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnPointerEnter(RealStatePtr L)
        {
            
            // Everything that can throw (translator lookup, argument conversion, the call itself)
            // sits inside the try. A failure then reaches Lua as an error whose message is the
            // text c# exception: followed by the exception, instead of unwinding through the
            // native Lua caller.
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                // Slot 1 holds the receiver. FastGetCSObj returns the C# object behind it, and the
                // cast throws when that object is some other type; the catch reports this as a Lua
                // error.
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                // Slot 2 is converted to PointerEventData. If it yields an object of an unrelated
                // type, the cast throws inside the try.
                UnityEngine.EventSystems.PointerEventData gen_param0 = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
            
            	
                
                    // EventTrigger.OnPointerEnter returns void, so no value is read back from the
                    // call.
                    gen_to_be_invoked.OnPointerEnter( gen_param0 );
                    
                
                
                // Returning 0 tells Lua the call produced no results; a Lua caller writing local r
                // = obj:OnPointerEnter(d) gets nil.
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Same flow as _m_OnPointerEnter: receiver from slot 1, PointerEventData from slot 2, one
        /// void call, zero results.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnPointerExit(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                // A PointerEventData, or an object derived from it, is required in slot 2;
                // anything else fails the cast and is reported through the catch below.
                UnityEngine.EventSystems.PointerEventData gen_param0 = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
            
            	
                
                    gen_to_be_invoked.OnPointerExit( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Forwards a drag event from Lua: obj:OnDrag(data) lands here with the trigger in slot 1
        /// and the PointerEventData in slot 2.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnDrag(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData gen_param0 = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
            
            	
                
                    // The call runs only after both conversions succeeded; if either throws,
                    // OnDrag is never invoked and Lua receives the error instead.
                    gen_to_be_invoked.OnDrag( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Forwards a drop event; it reads the same stack layout and returns the same zero count as
        /// the other pointer callbacks.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnDrop(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData gen_param0 = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
            
            	
                
                    gen_to_be_invoked.OnDrop( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Pointer-down wrapper; like every _m_On* callback it returns 0 because the wrapped method
        /// has no return value.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnPointerDown(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData gen_param0 = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
            
            	
                
                    gen_to_be_invoked.OnPointerDown( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Pointer-up wrapper; the argument type checked in slot 2 is PointerEventData, the same as
        /// for the other pointer events.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnPointerUp(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData gen_param0 = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
            
            	
                
                    gen_to_be_invoked.OnPointerUp( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Click wrapper. The translator is found per call, so this callback works for whichever
        /// Lua state invokes it.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnPointerClick(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData gen_param0 = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
            
            	
                
                    gen_to_be_invoked.OnPointerClick( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// First of the selection callbacks, which take BaseEventData instead of PointerEventData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnSelect(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                // Slot 2 is converted to BaseEventData. A PointerEventData or AxisEventData still
                // passes the cast because both derive from BaseEventData.
                UnityEngine.EventSystems.BaseEventData gen_param0 = (UnityEngine.EventSystems.BaseEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.BaseEventData));
            
            	
                
                    gen_to_be_invoked.OnSelect( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Deselect wrapper; it converts slot 2 to BaseEventData, like _m_OnSelect.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnDeselect(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.BaseEventData gen_param0 = (UnityEngine.EventSystems.BaseEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.BaseEventData));
            
            	
                
                    gen_to_be_invoked.OnDeselect( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Scroll wrapper; it takes PointerEventData in slot 2, unlike the selection callbacks
        /// around it.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnScroll(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData gen_param0 = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
            
            	
                
                    gen_to_be_invoked.OnScroll( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Move wrapper; it is the only _m_On* callback whose argument is AxisEventData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnMove(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                // Slot 2 must hold an AxisEventData or a derived object. A plain BaseEventData or
                // PointerEventData makes the cast throw, which the catch turns into a Lua error.
                UnityEngine.EventSystems.AxisEventData gen_param0 = (UnityEngine.EventSystems.AxisEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.AxisEventData));
            
            	
                
                    gen_to_be_invoked.OnMove( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Forwards OnUpdateSelected; its argument is a BaseEventData, as with select and deselect.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnUpdateSelected(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.BaseEventData gen_param0 = (UnityEngine.EventSystems.BaseEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.BaseEventData));
            
            	
                
                    gen_to_be_invoked.OnUpdateSelected( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Forwards OnInitializePotentialDrag with a PointerEventData from slot 2.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnInitializePotentialDrag(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData gen_param0 = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
            
            	
                
                    gen_to_be_invoked.OnInitializePotentialDrag( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Begin-drag wrapper, one of the three drag-phase callbacks that share the
        /// PointerEventData argument.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnBeginDrag(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData gen_param0 = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
            
            	
                
                    gen_to_be_invoked.OnBeginDrag( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// End-drag wrapper; it has the same stack layout and zero-result return as _m_OnBeginDrag.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnEndDrag(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData gen_param0 = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
            
            	
                
                    gen_to_be_invoked.OnEndDrag( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Submit wrapper; it takes BaseEventData, so any event data object from Lua that derives
        /// from it is accepted.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnSubmit(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.BaseEventData gen_param0 = (UnityEngine.EventSystems.BaseEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.BaseEventData));
            
            	
                
                    gen_to_be_invoked.OnSubmit( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Cancel wrapper, the last of the direct EventTrigger calls; the AddOn* callbacks below
        /// route to UIExtFun instead.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnCancel(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.BaseEventData gen_param0 = (UnityEngine.EventSystems.BaseEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.BaseEventData));
            
            	
                
                    gen_to_be_invoked.OnCancel( gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// First of the AddOn* callbacks. These take a delegate from Lua rather than event data,
        /// and call UIExtFun rather than a member of EventTrigger.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnPointerEnter(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                // GetDelegate turns the Lua value in slot 2, normally a Lua function, into a
                // UnityAction. No cast is written because the generic method already returns the
                // delegate type.
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    // The trigger is passed as the first argument of the static helper, so Lua's
                    // obj:AddOnPointerEnter(fn) reaches UIExtFun.AddOnPointerEnter(obj, fn).
                    UIExtFun.AddOnPointerEnter( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Binds pointer-exit through UIExtFun.AddOnPointerExit; the delegate comes from slot 2 as
        /// a parameterless UnityAction.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnPointerExit(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    UIExtFun.AddOnPointerExit( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Same shape as _m_AddOnPointerEnter, calling UIExtFun.AddOnPointerDown with the trigger
        /// and a UnityAction.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnPointerDown(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    UIExtFun.AddOnPointerDown( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Calls UIExtFun.AddOnPointerUp; a slot-2 value that cannot become a UnityAction throws
        /// inside the try and is reported to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnPointerUp(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    UIExtFun.AddOnPointerUp( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Calls UIExtFun.AddOnPointerClick; it returns 0 because nothing is pushed back for Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnPointerClick(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    UIExtFun.AddOnPointerClick( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Calls UIExtFun.AddOnDrag with a parameterless UnityAction, not a delegate that takes
        /// event data.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnDrag(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    UIExtFun.AddOnDrag( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Calls UIExtFun.AddOnDrop; it reads the same slot layout as the other AddOn* callbacks.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnDrop(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    UIExtFun.AddOnDrop( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Calls UIExtFun.AddOnScroll with the trigger and a UnityAction from slot 2.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnScroll(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    UIExtFun.AddOnScroll( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Calls UIExtFun.AddOnSelect; only the parameterless UnityAction form is accepted here,
        /// unlike AddOnMove.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnSelect(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    UIExtFun.AddOnSelect( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Reached from Lua as AddOnUpdateSelect and forwards to UIExtFun.AddOnUpdateSelect with
        /// the same two arguments as its neighbours.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnUpdateSelect(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    UIExtFun.AddOnUpdateSelect( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Calls UIExtFun.AddOnDeselect with the trigger and a UnityAction.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnDeselect(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    UIExtFun.AddOnDeselect( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Unlike the other AddOn* callbacks, this one chooses between two UIExtFun.AddOnMove
        /// overloads at run time. Its final error call sits after the try, so it is reached only
        /// when neither branch matched and nothing threw.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnMove(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
            	
            	// lua_gettop counts every value on the stack, including the receiver, so
            	// obj:AddOnMove(fn) gives 2. Any other count skips both branches.
            	int gen_param_count = LuaAPI.lua_gettop(L);
            
                // The parameterless UnityAction is tested first, so a Lua value that passes both
                // Assignable checks binds to this overload. Swapping the two branches would change
                // which overload such callers reach.
                if(gen_param_count == 2&& translator.Assignable<UnityEngine.Events.UnityAction>(L, 2)) 
                {
                    // The delegate is built only after Assignable has accepted slot 2, so this
                    // conversion is not attempted for values that belong to the second branch.
                    UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
                    
                    UIExtFun.AddOnMove( gen_to_be_invoked, gen_param0 );
                    
                    
                    
                    return 0;
                }
                // Reached only when slot 2 is not assignable to UnityAction but is assignable to
                // UnityAction<BaseEventData>, the form whose signature takes a BaseEventData
                // argument.
                if(gen_param_count == 2&& translator.Assignable<UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>>(L, 2)) 
                {
                    UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>>(L, 2);
                    
                    // Overload resolution picks the UIExtFun.AddOnMove that takes
                    // UnityAction<BaseEventData>, because gen_param0 has that static type here.
                    UIExtFun.AddOnMove( gen_to_be_invoked, gen_param0 );
                    
                    
                    
                    return 0;
                }
                
                
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached when the count is not 2 or slot 2 fits neither delegate type. For example,
            // obj:AddOnMove() gives gettop 1, and obj:AddOnMove(fn, x) gives gettop 3; both end
            // here.
            return LuaAPI.luaL_error(L, "invalid arguments to UnityEngine.EventSystems.EventTrigger.AddOnMove!");
            
        }
        
        /// <summary>
        /// Calls UIExtFun.AddOnSubmit with the trigger and a parameterless UnityAction.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnSubmit(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    UIExtFun.AddOnSubmit( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Calls UIExtFun.AddOnCancel; exceptions from the helper are caught and reported like
        /// conversion failures.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnCancel(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    UIExtFun.AddOnCancel( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Calls UIExtFun.AddOnInitializePotentialDrag with the trigger and a UnityAction from slot
        /// 2.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnInitializePotentialDrag(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    UIExtFun.AddOnInitializePotentialDrag( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Calls UIExtFun.AddOnBeginDrag; like every single-overload AddOn* callback, it does not
        /// check the argument count.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnBeginDrag(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    UIExtFun.AddOnBeginDrag( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Calls UIExtFun.AddOnEndDrag, the last of the 17 AddOn* callbacks registered in
        /// __Register.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddOnEndDrag(RealStatePtr L)
        {
            
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Events.UnityAction gen_param0 = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
            
            	
                
                    UIExtFun.AddOnEndDrag( gen_to_be_invoked, gen_param0 );
                    
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        /// <summary>
        /// Property getter bound to the triggers key; it reads the receiver from slot 1 and leaves
        /// exactly one value for Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_triggers(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
                // Push puts the triggers list on the Lua stack as the single result of the
                // property read.
                translator.Push(L, gen_to_be_invoked.triggers);
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // The return of 1 follows the try, so only the success path reports one result; on
            // failure the catch returns the error call instead.
            return 1;
        }
        
        /// <summary>
        /// Property setter for triggers; it takes the receiver from slot 1 and the new value from
        /// slot 2.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_triggers(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.EventSystems.EventTrigger gen_to_be_invoked = (UnityEngine.EventSystems.EventTrigger)translator.FastGetCSObj(L, 1);
                // The value is converted to List<EventTrigger.Entry> and assigned in a single
                // step. A value that converts to another type makes the cast throw, and the
                // property is then left unchanged.
                gen_to_be_invoked.triggers = (System.Collections.Generic.List<UnityEngine.EventSystems.EventTrigger.Entry>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<UnityEngine.EventSystems.EventTrigger.Entry>));
            
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Setters hand no results back to Lua, hence 0.
            return 0;
        }
        
    }
}
