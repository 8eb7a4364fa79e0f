// Stand-in for the Unity engine: objects, components, copies of prefabs, messages, invokes and
// coroutines. Children follow their parent's position and scale, not its rotation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int count;
        internal readonly int id = ++count;
        internal bool destroyed;
        public virtual string name { get; set; }

        internal virtual bool gone => destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.gone, bNull = b is null || b.gone;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => id;

        public static void Destroy(GameObject o) => Engine.doomed.Add(o);
        public static void DontDestroyOnLoad(GameObject o) => o.kept = true;

        /// <summary>
        /// Every instance field declared on a component's own classes is copied, private ones too,
        /// and references into the copied hierarchy are swapped for their copies; Unity copies only
        /// serialized fields and leaves the rest at their defaults.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, parent, copies);
            copy.name = original.name + "(Clone)";
            foreach (var pair in copies)
            {
                if (pair.Key is Behaviour b)
                {
                    ((Behaviour)pair.Value).enabled = b.enabled;
                }
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, copies);
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in copies.Values.OfType<MonoBehaviour>().ToList())
            {
                // Awake runs on every copy, even on an inactive object; Unity calls Awake only for
                // objects that are active in the hierarchy.
                Engine.Call(c, "Awake");
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var g = new GameObject(original.name, parent) { tag = original.tag };
            g.SetActive(original.activeSelf);
            Transform from = original.transform, to = g.transform;
            to.localPosition = from.localPosition;
            to.rotation = from.rotation;
            to.localScale = from.localScale;
            copies[original] = g;
            copies[from] = to;
            foreach (var c in original.components.Skip(1))
            {
                copies[c] = g.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (var child in from.children)
            {
                Copy(child.gameObject, to, copies);
            }
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> copies)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Engine.members | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (v is Array a)
                    {
                        a = (Array)a.Clone();
                        for (int i = 0; i < a.Length; i++)
                        {
                            a.SetValue(Remap(a.GetValue(i), copies), i);
                        }
                        v = a;
                    }
                    f.SetValue(to, Remap(v, copies));
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> copies) =>
            v is Object o && copies.TryGetValue(o, out var copy) ? copy : v;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        public string tag = "Untagged";
        // A prefab never runs and is neither found nor hit; Instantiate makes live copies of it.
        public bool prefab;
        internal bool kept;
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = Attach(new Transform());
            transform.parent = parent;
            transform.localPosition = Vector3.zero;
            all.Add(this);
        }

        internal bool live => !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.live);
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = Attach(new T());
            // live ignores activeSelf, so an inactive object still gets Awake here; Unity waits
            // until the object becomes active.
            if (live && c is MonoBehaviour b)
            {
                Engine.Call(b, "Awake");
            }
            return c;
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => !activeSelf ? new T[0] :
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public void SendMessage(string methodName, object value = null)
        {
            if (!Engine.Message(this, methodName, value))
            {
                Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// The whole name must match; Unity also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Found().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Found().Where(g => g.tag == tag).ToArray();
        internal static IEnumerable<GameObject> Found() => all.Where(g => g.live && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool gone => gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// No OnEnable, OnDisable or OnDestroy ever runs in this stub, while Unity calls them when
        /// enabled changes or the object is destroyed.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Timer> invokes = new List<Timer>();
        internal readonly List<Routine> routines = new List<Routine>();

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invokes.Add(new Timer { method = methodName, due = Time.time + time, repeat = repeatRate });

        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);

        public void StartCoroutine(string methodName)
        {
            var r = new Routine { name = methodName, body = Engine.Call(this, methodName) as IEnumerator };
            routines.Add(r);
            r.Step();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var r in routines.Where(r => r.name == methodName))
            {
                r.done = true;
            }
        }

        /// <summary>
        /// Writes to standard output, whereas Unity sends print through Debug.Log.
        /// </summary>
        public static void print(object message) => Console.WriteLine(message);

        internal void RunTimers()
        {
            foreach (var i in invokes.ToList())
            {
                if (i.due <= Time.time && invokes.Contains(i))
                {
                    if (i.repeat > 0) i.due += i.repeat;
                    else invokes.Remove(i);
                    Engine.Call(this, i.method);
                }
            }
            foreach (var r in routines.ToList())
            {
                if (!r.done && r.frame < Time.frameCount && r.wake <= Time.time) r.Step();
            }
            routines.RemoveAll(r => r.done);
        }
    }

    class Timer
    {
        public string method;
        public float due, repeat;
    }

    class Routine
    {
        public string name;
        public IEnumerator body;
        public bool done;
        public int frame;
        public float wake;

        public void Step()
        {
            try
            {
                done = body == null || !body.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                done = true;
            }
            frame = Time.frameCount;
            wake = !done && body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => up;
            set
            {
                Vector3 p = position;
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
                position = p;
            }
        }

        internal Vector3 lossyScale => up == null ? localScale : Vector3.Scale(up.lossyScale, localScale);

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + Vector3.Scale(up.lossyScale, localPosition);
            set
            {
                Vector3 s = up == null ? Vector3.one : up.lossyScale, d = up == null ? value : value - up.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        /// <summary>
        /// Finds only direct children, by exact name; Unity's Find also walks a slash-separated
        /// path.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
}
