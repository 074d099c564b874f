// Stand-in for the Unity engine's UI, event and event-system parts (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.EventSystems): a plain replacement, not the engine. Nothing is
// drawn; layout is the renderer's job and does nothing here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    // A call bound in the editor: copied with its object, which Instantiate points at the copy.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        // How the editor binds a method of a scene or prefab object, with an optional string.
        public void AddPersistentListener(Object target, string methodName, string argument = null) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });

        public void Invoke(T0 arg)
        {
            foreach (PersistentCall call in persistentCalls.ToList())
            {
                if (!call.target) continue;
                MethodInfo m = call.target.GetType().GetMethods().First(x => x.Name == call.methodName && x.GetParameters().Length <= 1);
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { call.argument ?? (object)arg };
                Engine.Guard(() => m.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, args, null));
            }
            foreach (UnityAction<T0> listener in listeners.ToList()) Engine.Guard(() => listener(arg));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public InputButton button;
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        // What the engine's event system does with a pointer event over this object; the example
        // sends them. Ignored while the trigger is disabled or inactive.
        public void Send(EventTriggerType id, BaseEventData data)
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            foreach (Entry entry in triggers.Where(e => e.eventID == id).ToList()) entry.callback.Invoke(data);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Scrollbar : Behaviour
    {
        public float size;
    }

    public class Toggle : Behaviour
    {
        [Serializable]
        public class ToggleEvent : Events.UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on = true;

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ContentSizeFitter : Behaviour { }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
