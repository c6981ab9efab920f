// Stand-in for the Unity engine (namespace UnityEngine), not Unity's code: the scene hierarchy,
// Instantiate and Destroy, the Awake/Start/Update/OnDestroy messages and the frame loop, with only
// the members that this project, its example and its tests call.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        /// <summary>
        /// Nothing here overloads ==, so a destroyed object stays non-null, while Unity makes a
        /// destroyed object compare equal to null.
        /// </summary>
        internal bool destroyed;

        /// <summary>
        /// Copies the whole hierarchy; copied fields that pointed inside the original point at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, map);
            foreach (var pair in map)
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component) && type != typeof(GameObject); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Public readonly fields are copied as well, while Unity does not
                        // serialize readonly fields and leaves them as their initializers set
                        // them.
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                        {
                            field.SetValue(pair.Value, MapValue(field.GetValue(pair.Key), map));
                        }
                    }
                }
            }
            copy.transform.SetParent(parent);
            return copy;
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            // Every copy keeps the original's name, while Unity adds "(Clone)" to the name of the
            // top object it instantiates.
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, map).transform.Move(copy.transform);
            }
            return copy;
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(MapValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(MapValue(item, map));
                }
                return copy;
            }
            // Any other reference, such as an instance of a plain serializable class, is shared
            // with the original, while Unity copies serializable values by value.
            return value;
        }

        /// <summary>
        /// Destroys at once (Unity waits for the frame's end); behaviours that woke get OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component component)
            {
                // A destroyed component is only removed from its object: it is not marked
                // destroyed and gets no OnDestroy, which Unity sends to a MonoBehaviour that has
                // awoken.
                component.gameObject.components.Remove(component);
                return;
            }
            var gameObject = (GameObject)obj;
            gameObject.transform.Siblings.Remove(gameObject.transform);
            Kill(gameObject);
        }

        static void Kill(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Transform child in gameObject.transform.children)
            {
                Kill(child.gameObject);
            }
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken))
            {
                Engine.Send(behaviour, "OnDestroy");
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Every object gets a RectTransform, while Unity gives a plain Transform to objects
            // created outside the UI.
            transform = (Transform)Attach(new RectTransform());
            Engine.roots.Add(transform);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Activation only sends Awake to behaviours that have not yet awoken, and OnEnable and
            // OnDisable, which Unity sends, are never called.
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type, true));
            Engine.Wake(this);
            return component;
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// There is no enabled flag, so every behaviour on an active object gets Start and Update,
        /// while Unity skips disabled ones.
        /// </summary>
        internal bool awoken;
        internal bool started;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation = Quaternion.identity;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        internal List<Transform> Siblings => parentTransform == null ? Engine.roots : parentTransform.children;

        /// <summary>
        /// Being active in the hierarchy follows the new parent.
        /// </summary>
        public void SetParent(Transform parent)
        {
            Move(parent);
            Engine.Wake(gameObject);
        }

        internal void Move(Transform parent)
        {
            Siblings.Remove(this);
            parentTransform = parent;
            Siblings.Add(this);
        }

        public int GetSiblingIndex() => Siblings.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            Siblings.Remove(this);
            Siblings.Insert(Math.Min(index, Siblings.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    /// <summary>
    /// The engine's part that no Unity API shows: the scene's roots, the messages and the frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        static readonly FrameContext context = new FrameContext();

        public static IEnumerable<Transform> Roots => roots;

        public static void Clear()
        {
            foreach (Transform root in roots.ToList())
            {
                Object.Destroy(root.gameObject);
            }
        }

        /// <summary>
        /// One frame: work posted to this thread, pending Starts, then Update of every active behaviour.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            Time.deltaTime = deltaTime;
            context.Run();
            List<MonoBehaviour> behaviours = Active(roots.ToList()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && b.gameObject.activeInHierarchy))
            {
                Send(behaviour, "Update");
            }
        }

        static IEnumerable<MonoBehaviour> Active(IEnumerable<Transform> transforms)
        {
            return transforms.Where(t => t.gameObject.activeInHierarchy).SelectMany(t =>
                t.gameObject.components.OfType<MonoBehaviour>().Concat(Active(t.children.ToList())));
        }

        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        /// <summary>
        /// Calls a message by name, public or private; what it throws is printed and the loop goes on.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method != null)
                {
                    Catch(() => method.Invoke(behaviour, null));
                    return;
                }
            }
        }

        public static void Catch(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Console.WriteLine("{0}: {1}", e.GetType().Name, e.Message);
            }
        }

        /// <summary>
        /// Runs what other threads post to the frame loop's thread at the next frame, as Unity's context does.
        /// </summary>
        class FrameContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback callback, object state) => queue.Enqueue((callback, state));

            internal void Run()
            {
                while (queue.TryDequeue(out var work))
                {
                    Catch(() => work.Item1(work.Item2));
                }
            }
        }
    }
}
