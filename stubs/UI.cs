// Stand-in of the engine's UI components (namespace UnityEngine.UI): plain state that the scripts
// set and the host prints; a Button keeps its click listeners (a target and a method name, as the
// engine's inspector stores them) for Engine.Click.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
    }

    public class Image : Behaviour
    {
        float fill = 1f;
        public Sprite sprite;
        public Color color;
        public bool fillClockwise = true;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        internal List<(Object target, string method)> listeners = new List<(Object, string)>();

        public void AddListener(Object target, string method) => listeners.Add((target, method));

        internal override void Rebind(Component original, Func<object, object> remap) =>
            listeners = listeners.Select(l => ((Object)remap(l.target), l.method)).ToList();
    }

    public class Scrollbar : Behaviour
    {
        float v;
        public float value { get => v; set => v = Math.Clamp(value, 0f, 1f); }
    }

    public class ScrollRect : Behaviour
    {
        public bool horizontal = true;
        public bool vertical = true;
    }
}
