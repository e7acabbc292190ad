/*
 * Attaches one listener component per GameObject. It forwards clicks to a UnityEvent, and
 * pointer-up and drag-start to delegates that get the object and the event data. Get finds or adds
 * the component, and Remove clears the click listeners before destroying it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace TORVILOR.MODULE
{
    /// <summary>
    /// Turns pointer events on a GameObject into a click event and up / begin-drag callbacks.
    /// </summary>
    public class EventTriggerListener : EventTrigger
    {
        public delegate void PointerDelegate(GameObject go, PointerEventData eventData);

        public UnityEvent OnUnityClick = new UnityEvent();
        public PointerDelegate OnUp;
        public PointerDelegate OnBeginDragging;

        public static EventTriggerListener Get(GameObject go)
        {
            var listener = go.GetComponent<EventTriggerListener>();
            return listener ? listener : go.AddComponent<EventTriggerListener>();
        }

        /// <summary>
        /// Removes the listener so the component's GameObject no longer reacts to taps.
        /// </summary>
        public static void Remove(Component c)
        {
            var listener = c.GetComponent<EventTriggerListener>();
            if (listener)
            {
                listener.OnUnityClick.RemoveAllListeners();
                Destroy(listener);
            }
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            // Calling the base first keeps any entries in EventTrigger's own trigger list firing
            // along with the forwarded event.
            base.OnPointerClick(eventData);
            OnUnityClick.Invoke();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            // The null-conditional call skips the call when no delegate has been set.
            OnUp?.Invoke(gameObject, eventData);
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            OnBeginDragging?.Invoke(gameObject, eventData);
        }
    }
}
