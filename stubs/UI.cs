/*
 * Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): the members that the
 * scripts and the example host use. A Button's click runs its listeners unless it is disabled.
 */
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value, maxValue;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public void Click() { if (enabled && gameObject.activeInHierarchy) onClick.Invoke(); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        // Calls set in the scene, as the inspector keeps them: target, method and argument.
        List<(Object target, string method, object argument)> calls = new List<(Object, string, object)>();
        List<UnityAction> actions = new List<UnityAction>();

        public void AddListener(UnityAction call) => actions.Add(call);
        public void AddPersistentListener(Object target, string method, object argument = null) => calls.Add((target, method, argument));
        public void Invoke()
        {
            foreach (var c in calls) Engine.Call(c.target, c.method, c.argument);
            foreach (var a in actions) a();
        }

        internal UnityEvent Copy(Dictionary<Object, Object> map)
        {
            var copy = new UnityEvent { actions = actions };
            foreach (var c in calls)
                copy.calls.Add((map.GetValueOrDefault(c.target, c.target), c.method, c.argument is Object o ? map.GetValueOrDefault(o, o) : c.argument));
            return copy;
        }
    }
}
