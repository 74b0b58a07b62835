// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and the SceneManagement namespace.
using System;
using System.Collections.Generic;
using Stubs;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Persistent calls are wired in the scene and follow a copy; runtime listeners are not copied.</summary>
    public abstract class UnityEventBase
    {
        List<(Object target, string method, object[] args)> persistent = new List<(Object, string, object[])>();

        public void AddPersistentListener(Object target, string method, params object[] args)
        {
            persistent.Add((target, method, args));
        }

        protected void InvokePersistent(object[] dynamicArgs)
        {
            foreach ((Object target, string method, object[] args) in persistent.ToArray())
            {
                Engine.CallPersistent(target, method, args, dynamicArgs);
            }
        }

        internal UnityEventBase Copy(Dictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach ((Object target, string method, object[] args) in persistent)
            {
                copy.persistent.Add((map.TryGetValue(target, out object t) ? (Object)t : target, method, args));
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        UnityAction calls;

        public void AddListener(UnityAction call) { calls += call; }
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            calls?.Invoke();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) { calls += call; }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            calls?.Invoke(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        [NonSerialized] public List<UIVertex> vertices = new List<UIVertex>();

        protected virtual string glyphs { get { return " "; } }

        /// <summary>Rebuilds the mesh, six vertices a character, and lets each mesh effect change it.</summary>
        public void SetVerticesDirty()
        {
            // The mesh is rebuilt at once, with each character as a 10-unit square. Unity only
            // marks the graphic dirty, rebuilds it before rendering and lays out real font glyphs.
            List<UIVertex> stream = new List<UIVertex>();
            string s = glyphs ?? "";
            for (int i = 0; i < s.Length; i++)
            {
                foreach ((float x, float y) in new[] { (0f, 0f), (0f, 1f), (1f, 1f), (1f, 1f), (1f, 0f), (0f, 0f) })
                {
                    stream.Add(new UIVertex { position = new Vector3((i + x) * 10, y * 10, 0) });
                }
            }
            VertexHelper vh = new VertexHelper(stream);
            foreach (Component c in gameObject.components.ToArray())
            {
                if (c is BaseMeshEffect effect && effect.enabled) effect.ModifyMesh(vh);
            }
            vertices = new List<UIVertex>();
            vh.GetUIVertexStream(vertices);
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        protected override string glyphs { get { return text; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Behaviour
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        float current;

        public float value
        {
            get { return current; }
            set
            {
                // The value is neither clamped to a range nor rounded. Unity's Slider clamps to
                // minValue and maxValue, and rounds when wholeNumbers is set, before it compares
                // and fires onValueChanged.
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Behaviour
    {
        public class SubmitEvent : UnityEvent<string> { }
        public string text { get; set; } = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
    }

    public sealed class VertexHelper
    {
        List<UIVertex> stream;

        internal VertexHelper(List<UIVertex> stream) { this.stream = stream; }

        public void GetUIVertexStream(List<UIVertex> output)
        {
            output.Clear();
            output.AddRange(stream);
        }
        public void Clear() { stream = new List<UIVertex>(); }
        public void AddUIVertexTriangleStream(List<UIVertex> verts) { stream.AddRange(verts); }
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
