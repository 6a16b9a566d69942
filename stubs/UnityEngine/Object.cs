// Plain stand-in for the Unity engine (UnityEngine), written for this project: the object model
// (Object, GameObject, Component, Behaviour, MonoBehaviour), with Unity's names and semantics:
// the lifecycle messages found by name, SendMessage, Instantiate of a whole hierarchy with its
// serialized fields remapped to the clone, and "fake null" for destroyed objects.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        string objName;
        internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Clone(original, null, true, position, rotation);

        /// <summary>
        /// Unity defers destruction to the end of the current frame; here the object or component
        /// goes at once, so later code in the same frame already sees it as null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroyObject();
            else if (obj is Component c && !(c is Transform)) c.gameObject.RemoveComponent(c);
        }

        /// <summary>
        /// The body is empty here: BeginScene still destroys the object when the next scene starts,
        /// where Unity would keep it.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        // Components of active scene objects, in the order the objects were made.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            EngineLoop.sceneObjects.Where(g => g.activeInHierarchy && !g.IsTemplate).SelectMany(g => g.GetComponents<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isActive = true;
        internal bool template;
        public Transform transform { get; private set; }

        public GameObject(string name, params System.Type[] types)
        {
            this.name = name;
            bool rect = types.Contains(typeof(RectTransform));
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            EngineLoop.sceneObjects.Add(this);
            foreach (var t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public bool activeSelf => isActive;
        public bool activeInHierarchy => isActive && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsTemplate => template || (!(transform.parent is null) && transform.parent.gameObject.IsTemplate);
        // Lifecycle messages run only for scene objects, outside scene loading.
        internal bool Live => activeInHierarchy && !EngineLoop.loading && !IsTemplate;

        public void SetActive(bool value)
        {
            if (isActive == value) return;
            bool was = Live;
            isActive = value;
            bool now = Live;
            if (!was && now) EngineLoop.Activate(this);
            else if (was && !now) EngineLoop.Deactivate(this);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(System.Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(System.Type type)
        {
            if (type == typeof(RectTransform)) return EnsureRect();
            if (typeof(UI.Graphic).IsAssignableFrom(type) || typeof(UI.Selectable).IsAssignableFrom(type)) EnsureRect();
            var c = (Component)System.Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (Live && c is MonoBehaviour mb) EngineLoop.Wake(mb);
            return c;
        }

        // Unity swaps a plain Transform for a RectTransform when a UI component needs one.
        internal RectTransform EnsureRect()
        {
            if (transform is RectTransform r) return r;
            var old = transform;
            r = new RectTransform { gameObject = this };
            r.CopyFrom(old);
            r.children.AddRange(old.children);
            foreach (var child in old.children) child.parentTransform = r;
            r.parentTransform = old.parentTransform;
            if (!(old.parentTransform is null)) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = r;
            components[components.IndexOf(old)] = r;
            transform = r;
            return r;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb) EngineLoop.Shutdown(mb, true);
            components.Remove(c);
            c.destroyed = true;
        }

        /// <summary>
        /// No OnDestroy message is sent here, whereas Unity sends OnDestroy to each awoken script
        /// it destroys.
        /// </summary>
        internal void DestroyObject()
        {
            if (destroyed) return;
            if (Live) EngineLoop.Deactivate(this);
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyObject();
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour mb) EngineLoop.Shutdown(mb, true);
                c.destroyed = true;
            }
            if (!(transform.parent is null)) transform.parent.children.Remove(transform);
            transform.parentTransform = null;
            destroyed = true;
            EngineLoop.sceneObjects.Remove(this);
        }

        /// <summary>
        /// Only an exact name matches here; Unity also accepts a path such as parent/child.
        /// </summary>
        public static GameObject Find(string name) =>
            EngineLoop.sceneObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.IsTemplate);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
                found |= EngineLoop.Call(mb, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.Live)
                {
                    if (value) EngineLoop.Enable(mb);
                    else EngineLoop.Shutdown(mb, false);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledState, started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = EngineLoop.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, methodName);
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this, null);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitFor;
        internal double resumeAt;
        internal int resumeFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute { }
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class HideInInspector : System.Attribute { }
    public class PropertyAttribute : System.Attribute { }
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute(float height = 8) { this.height = height; } }
    public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }

    // Instantiate: clones a hierarchy, copies the serialized fields and points references into the
    // original hierarchy at the clone's counterparts.
    static class Cloner
    {
        public static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasLoading = EngineLoop.loading;
            EngineLoop.loading = true;
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (!(parent is null)) copy.transform.SetParent(parent, false);
            if (placed) { copy.transform.position = position; copy.transform.rotation = rotation; }
            EngineLoop.loading = wasLoading;
            if (copy.Live) EngineLoop.Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new System.Type[0]);
            copy.isActive = source.isActive;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyFrom(source.transform);
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var n = (Component)System.Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.parentTransform = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform) return;
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    bool serialized = engineType || (f.IsPublic && !f.IsDefined(typeof(System.NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
                    if (!serialized || f.IsInitOnly) continue;
                    f.SetValue(to, Convert(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object Convert(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is System.Array arr)
            {
                var copy = System.Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Convert(arr.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)System.Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Convert(item, map));
                return copy;
            }
            // Any other reference, such as an instance of a plain serializable class or a
            // dictionary, is shared by the original and the clone; Unity deep-copies serializable
            // classes and leaves unserialized fields at their initial values.
            return value;
        }
    }
}
