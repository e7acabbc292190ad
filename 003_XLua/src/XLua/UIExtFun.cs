/*
 * Extension methods that add a handler for one pointer, drag or selection event to a Unity
 * EventTrigger. Callers include Lua, through the generated wrapper. Each public method picks one
 * EventTriggerType and goes through the private Add, which wraps the action in a new entry
 * appended to the trigger's list. All but the last overload drop the event data, so callers can
 * pass a parameterless action.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Adds an EventTrigger entry of one event type that calls the action.
/// </summary>
public static class UIExtFun
{
    /// <summary>
    /// A new entry is appended on every call, even when one for the same type exists. Calling twice
    /// therefore runs both actions on each event, since EventTrigger runs every entry that matches
    /// the event type.
    /// </summary>
    static void Add(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> action)
    {
        var entry = new EventTrigger.Entry { eventID = type };
        entry.callback.AddListener(action);
        trigger.triggers.Add(entry);
    }

    public static void AddOnPointerEnter(this EventTrigger trigger, UnityAction action)
    {
        // The action is captured by the lambda, so a null action throws only when the event fires,
        // not when it is added.
        Add(trigger, EventTriggerType.PointerEnter, e => action());
    }

    public static void AddOnPointerExit(this EventTrigger trigger, UnityAction action)
    {
        Add(trigger, EventTriggerType.PointerExit, e => action());
    }

    public static void AddOnPointerDown(this EventTrigger trigger, UnityAction action)
    {
        Add(trigger, EventTriggerType.PointerDown, e => action());
    }

    public static void AddOnPointerUp(this EventTrigger trigger, UnityAction action)
    {
        Add(trigger, EventTriggerType.PointerUp, e => action());
    }

    public static void AddOnPointerClick(this EventTrigger trigger, UnityAction action)
    {
        Add(trigger, EventTriggerType.PointerClick, e => action());
    }

    public static void AddOnDrag(this EventTrigger trigger, UnityAction action)
    {
        Add(trigger, EventTriggerType.Drag, e => action());
    }

    public static void AddOnDrop(this EventTrigger trigger, UnityAction action)
    {
        Add(trigger, EventTriggerType.Drop, e => action());
    }

    public static void AddOnScroll(this EventTrigger trigger, UnityAction action)
    {
        Add(trigger, EventTriggerType.Scroll, e => action());
    }

    public static void AddOnSelect(this EventTrigger trigger, UnityAction action)
    {
        Add(trigger, EventTriggerType.Select, e => action());
    }

    public static void AddOnUpdateSelect(this EventTrigger trigger, UnityAction action)
    {
        // UpdateSelected events arrive every frame while the object is selected, so this action
        // runs once per frame then.
        Add(trigger, EventTriggerType.UpdateSelected, e => action());
    }

    public static void AddOnDeselect(this EventTrigger trigger, UnityAction action)
    {
        Add(trigger, EventTriggerType.Deselect, e => action());
    }

    public static void AddOnMove(this EventTrigger trigger, UnityAction action)
    {
        Add(trigger, EventTriggerType.Move, e => action());
    }

    public static void AddOnSubmit(this EventTrigger trigger, UnityAction action)
    {
        Add(trigger, EventTriggerType.Submit, e => action());
    }

    public static void AddOnCancel(this EventTrigger trigger, UnityAction action)
    {
        Add(trigger, EventTriggerType.Cancel, e => action());
    }

    public static void AddOnInitializePotentialDrag(this EventTrigger trigger, UnityAction action)
    {
        Add(trigger, EventTriggerType.InitializePotentialDrag, e => action());
    }

    public static void AddOnBeginDrag(this EventTrigger trigger, UnityAction action)
    {
        Add(trigger, EventTriggerType.BeginDrag, e => action());
    }

    public static void AddOnEndDrag(this EventTrigger trigger, UnityAction action)
    {
        Add(trigger, EventTriggerType.EndDrag, e => action());
    }

    /// <summary>
    /// Passes the event data through, for a move an AxisEventData with its direction, unlike the
    /// parameterless overload above.
    /// </summary>
    public static void AddOnMove(this EventTrigger trigger, UnityAction<BaseEventData> action)
    {
        Add(trigger, EventTriggerType.Move, action);
    }
}
