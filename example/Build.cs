/*
 * Creates and configures scene objects in code. Make builds a GameObject, optionally with a
 * RectTransform, attaches it under a parent and sets it active or not, and every other helper
 * wraps Make or adds components to its result. At, Add, Box and Also are extension methods that
 * return the object or the new component, so calls chain. Button and Plain are a Panel with a
 * Button component. Also passes that button's onClick, a target, a method name and arguments to
 * Host.Wire, and can be called repeatedly to add several listeners.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // Small helpers that set up objects as a scene file would: names, parents, fields, listeners.
    public static class Build
    {
        public static GameObject Make(string name, Transform parent = null, bool active = true, bool ui = false)
        {
            var g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            // worldPositionStays false keeps the local values, so positions given later with At
            // are relative to the parent.
            if (parent != null) g.transform.SetParent(parent, false);
            // GameObject.Find does not return inactive objects or their children.
            g.SetActive(active);
            return g;
        }

        public static GameObject Panel(string name, Transform parent, bool active = true) => Make(name, parent, active, true);

        public static GameObject At(this GameObject g, float x, float y, float z)
        {
            g.transform.localPosition = new Vector3(x, y, z);
            return g;
        }

        public static T Add<T>(this GameObject g, Action<T> set = null) where T : Component
        {
            var c = g.AddComponent<T>();
            // set runs after AddComponent, so its values replace the component's defaults.
            set?.Invoke(c);
            return c;
        }

        public static Text Label(string name, Transform parent, string text = "") =>
            Panel(name, parent).Add<Text>(t => t.text = text);

        public static Image Picture(string name, Transform parent, bool active = true) =>
            Panel(name, parent, active).Add<Image>();

        // A button that a script wires itself, or that has no handler.
        public static GameObject Plain(string name, Transform parent)
        {
            var g = Panel(name, parent);
            g.Add<Button>();
            return g;
        }

        // A button whose click calls target.method(args), as its persistent listener would.
        public static GameObject Button(string name, Transform parent, UnityEngine.Object target, string method, params object[] args)
        {
            var g = Panel(name, parent);
            g.Add<Button>();
            return g.Also(target, method, args);
        }

        public static GameObject Also(this GameObject button, UnityEngine.Object target, string method, params object[] args)
        {
            Host.Wire(button.GetComponent<Button>().onClick, target, method, args);
            return button;
        }

        public static GameObject Box(this GameObject g, float sx, float sy, float sz, bool trigger = false)
        {
            g.Add<BoxCollider>(b => { b.size = new Vector3(sx, sy, sz); b.isTrigger = trigger; });
            return g;
        }

        // Fields the inspector shows though they are private ([SerializeField]).
        public static void Serialized(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
