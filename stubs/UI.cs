// Stand-in for Unity's UI package (UnityEngine.UI), UnityEngine.Events and
// UnityEngine.EventSystems: the UI state that scripts read and set, and click events that the host
// invokes. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEventBase
    {
        // Listeners saved with the scene: a target object, a method name and its arguments.
        internal List<(Object target, string method, object[] args)> calls = new List<(Object, string, object[])>();

        internal virtual UnityEventBase Copy(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = calls.Select(c => ((Object)World.Remap(c.target, map), c.method, c.args)).ToList();
            return copy;
        }

        protected void InvokeCalls()
        {
            foreach (var (target, method, args) in calls.ToList())
            {
                if (!target) continue;
                var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .First(x => x.Name == method && x.GetParameters().Length == args.Length);
                try { m.Invoke(target, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            InvokeCalls();
            foreach (var l in listeners.ToList()) l();
        }

        internal override UnityEventBase Copy(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)base.Copy(map);
            copy.listeners = new List<UnityAction>();
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// EventSystem has an empty body in this stub, while Unity's routes input to UI objects.
    /// </summary>
    public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        /// <summary>
        /// This gives null when the object holds a plain Transform; in Unity every Graphic requires
        /// a RectTransform.
        /// </summary>
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
