// Stand-in for the Unity engine: objects, components, the messages Unity sends scripts, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HelpURLAttribute : Attribute
    {
        /// <summary>
        /// The url is dropped here, whereas Unity keeps it in the attribute's URL property.
        /// </summary>
        public HelpURLAttribute(string url)
        {
        }
    }

    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        /// <summary>
        /// As in Unity, a destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, Quaternion.identity, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Instantiate(original, position, rotation, null);

        /// <summary>
        /// Copies the whole hierarchy. Public and [SerializeField] fields are copied; references into the
        /// copied hierarchy, also inside lists, point to the copies. No message runs until the copy is whole.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            // The rotation argument is never applied and the copy keeps the original's
            // eulerAngles, whereas Unity gives the copy the rotation passed in.
            var map = new Dictionary<Object, Object>();
            GameObject.building++;
            var copy = original.Copy(parent, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                        foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                                field.SetValue(pair.Value, Remap(field.GetValue(from), map));
            GameObject.building--;
            copy.Refresh();
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            // Only generic lists are rebuilt, so arrays and fields of nested serializable types
            // keep pointing into the original hierarchy, while Unity redirects references inside
            // those too.
            if (!(value is IList list) || !value.GetType().IsGenericType) return value;
            var newList = (IList)Activator.CreateInstance(value.GetType());
            foreach (var item in list) newList.Add(Remap(item, map));
            return newList;
        }

        public static void Destroy(GameObject obj)
        {
            // Destruction happens at once here and no OnDestroy message is sent; Unity removes the
            // object at the end of the frame and calls OnDestroy on its scripts.
            if (obj == null) return;
            obj.Detach();
            obj.Kill();
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.Detach();
            target.scene = SceneManager.dontDestroyOnLoad;
            target.scene.roots.Add(target);
        }
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// While above 0, a scene or a copy is being built and no message runs.
        /// </summary>
        internal static int building;
        internal Scene scene;
        readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components) : this(name, null, components.Contains(typeof(RectTransform)))
        {
            foreach (var type in components)
                if (type != typeof(RectTransform)) AddComponent(type);
        }

        GameObject(string name, Transform parent, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            transform.Attach(parent);
        }

        public static GameObject Find(string name) =>
            SceneManager.Objects().FirstOrDefault(o => o.name == name);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) MonoBehaviour.all.Add(behaviour);
            Refresh();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            Refresh();
        }

        /// <summary>
        /// Brings each script's Awake, OnEnable and OnDisable up to date with this object and its children.
        /// </summary>
        internal void Refresh()
        {
            if (building > 0) return;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray()) behaviour.Sync(activeInHierarchy);
            foreach (Transform child in transform) child.gameObject.Refresh();
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, parent, transform is RectTransform) { activeSelf = activeSelf, layer = layer };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.eulerAngles = transform.eulerAngles;
            foreach (var component in components)
                if (!(component is Transform)) map[component] = copy.AddComponent(component.GetType());
            foreach (Transform child in transform) child.gameObject.Copy(copy.transform, map);
            return copy;
        }

        internal void Detach()
        {
            if (transform.parent != null) transform.parent.children.Remove(transform);
            else scene.roots.Remove(this);
        }

        internal void Kill()
        {
            SetActive(false);
            foreach (Transform child in transform) child.gameObject.Kill();
            destroyed = true;
            foreach (var component in components)
            {
                component.destroyed = true;
                if (component is MonoBehaviour behaviour) MonoBehaviour.all.Remove(behaviour);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                m_Enabled = value;
                gameObject.Refresh();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        bool awoken, started, live;

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float wake;
        }

        /// <summary>
        /// Runs the routine to its first yield at once.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Step(new Routine { owner = this, body = routine });

        static void Step(Routine routine)
        {
            routines.Remove(routine);
            try
            {
                if (!routine.body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            routine.frame = Time.frameCount;
            // Any yield other than WaitForSeconds, such as an AsyncOperation or a nested
            // IEnumerator, only waits one frame here, whereas Unity waits for the operation to
            // finish or runs the nested routine to its end.
            routine.wake = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            routines.Add(routine);
        }

        internal void Sync(bool activeInHierarchy)
        {
            if (activeInHierarchy && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            bool on = activeInHierarchy && enabled;
            if (on == live) return;
            live = on;
            Send(on ? "OnEnable" : "OnDisable");
        }

        /// <summary>
        /// Calls the message by name, as Unity does: on the class or its bases, private ones included.
        /// </summary>
        object Send(string message)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            try
            {
                return method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Start before each script's first Update, then Update, then the coroutines that are due.
        /// </summary>
        internal static void RunFrame()
        {
            // Only Start and Update are sent; this stub never calls LateUpdate or FixedUpdate,
            // unlike Unity.
            foreach (var behaviour in all.ToArray())
                if (behaviour.live && !behaviour.started)
                {
                    behaviour.started = true;
                    if (behaviour.Send("Start") is IEnumerator routine) behaviour.StartCoroutine(routine);
                }
            foreach (var behaviour in all.ToArray())
                if (behaviour.live && behaviour.started) behaviour.Send("Update");
            foreach (var routine in routines.ToArray())
                if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (Time.frameCount > routine.frame && Time.time >= routine.wake) Step(routine);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 eulerAngles { get; set; }
        public Transform parent { get; private set; }

        /// <summary>
        /// A child's world position is its parent's plus its own; scale and rotation move no child.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// Keeps the world position.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            var world = position;
            gameObject.Detach();
            Attach(newParent);
            position = world;
            gameObject.Refresh();
        }

        /// <summary>
        /// Without a parent, the object goes to the root of the active scene.
        /// </summary>
        internal void Attach(Transform newParent)
        {
            parent = newParent;
            if (newParent != null) newParent.children.Add(this);
            else (gameObject.scene = SceneManager.active).roots.Add(gameObject);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
    }
}
