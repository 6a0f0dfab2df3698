// Stand-in for the Unity engine (not the engine): the object model, messages, coroutines and the
// frame that the game's scripts and the host call. Only what they use is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string m_Name = "";

        public virtual string name { get => m_Name; set => m_Name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Serialization.CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    Serialization.CopyFields(c, pair.Value, c.GetType(), map);
                }
            }
            copy.Sync();
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.toDestroy.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go)
            {
                go.DestroyNow();
            }
            else if (obj is Component c && obj != null)
            {
                c.DestroyNow();
            }
            else if (obj != null)
            {
                obj.destroyed = true;
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool self = true;
        internal bool live;

        public Transform transform { get; }
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            this.live = live;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => !destroyed && self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (self == value || destroyed)
            {
                return;
            }
            self = value;
            Sync();
        }

        internal void SetActiveQuiet(bool value) => self = value;

        /// <summary>Sends Awake/OnEnable or OnDisable where the active state in the hierarchy changed.</summary>
        internal void Sync()
        {
            if (destroyed)
            {
                return;
            }
            bool now = activeInHierarchy;
            if (now != live)
            {
                live = now;
                foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
                {
                    if (live != now)
                    {
                        break;
                    }
                    if (now)
                    {
                        mb.Activate();
                    }
                    else
                    {
                        mb.Deactivate();
                    }
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Sync();
            }
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
            }
            if (c is Collider col)
            {
                Engine.colliders.Add(col);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (live && c is MonoBehaviour mb)
            {
                mb.Activate();
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// Each MonoBehaviour's method is looked up with exactly one parameter, so a receiver that
        /// takes none is not called, although Unity would call it. A message that no component
        /// takes passes silently here, where Unity's default logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
            {
                mb.Send(methodName, value);
            }
        }

        internal void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            SetActive(false);
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            transform.parent?.children.Remove(transform);
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();

        public T[] GetComponents<T>() => go.GetComponents<T>();

        /// <summary>
        /// No OnDestroy message is sent, here or in GameObject.DestroyNow, unlike Unity, which
        /// sends it to destroyed behaviours.
        /// </summary>
        internal void DestroyNow()
        {
            if (this is MonoBehaviour mb)
            {
                mb.Deactivate();
            }
            go.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour mb && go.live)
                {
                    if (value)
                    {
                        mb.Activate();
                    }
                    else
                    {
                        mb.Disable();
                    }
                }
            }
        }
    }

    public class Coroutine
    {
        internal readonly IEnumerator routine;
        internal object wait;
        internal double until;
        internal int steppedAt;

        internal Coroutine(IEnumerator routine) => this.routine = routine;

        /// <summary>Runs to the next yield; false once the routine has ended.</summary>
        internal bool Step()
        {
            steppedAt = Time.frameCount;
            if (!routine.MoveNext())
            {
                return false;
            }
            wait = routine.Current;
            if (wait is WaitForSeconds w)
            {
                until = Time.timeD + w.seconds;
            }
            return true;
        }

        /// <summary>
        /// A yielded Coroutine or IEnumerator waits only one frame here, unlike Unity, which
        /// resumes the caller when that routine ends; only WaitForSeconds and AsyncOperation hold a
        /// routine longer.
        /// </summary>
        internal bool Ready => steppedAt < Time.frameCount && wait switch
        {
            WaitForSeconds _ => Time.timeD >= until - 1e-6,
            AsyncOperation op => op.isDone,
            _ => true
        };
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal bool awoken, started, enableSent;

        /// <summary>
        /// Because enabled is part of this test, a disabled behaviour's coroutines pause. Unity
        /// keeps running them until the object goes inactive or the behaviour is destroyed.
        /// </summary>
        internal bool Running => !destroyed && enabled && go.live;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (enabled && !enableSent && go.live && !destroyed)
            {
                enableSent = true;
                Send("OnEnable");
            }
        }

        internal void Disable()
        {
            if (enableSent)
            {
                enableSent = false;
                Send("OnDisable");
            }
        }

        internal void Deactivate()
        {
            Disable();
            coroutines.Clear();
        }

        /// <summary>Calls the named message, found up the class chain whether private or not.</summary>
        internal void Send(string message, params object[] args)
        {
            var key = (GetType(), message, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = GetType(); method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                methods[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(routine);
            if (Step(c))
            {
                coroutines.Add(c);
            }
            return c;
        }

        public void StopAllCoroutines() => coroutines.Clear();

        private static bool Step(Coroutine c)
        {
            try
            {
                return c.Step();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        internal void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (Running && coroutines.Contains(c) && c.Ready && !Step(c))
                {
                    coroutines.Remove(c);
                }
            }
        }
    }

    /// <summary>The engine's loop, as the host drives it: one call of Frame is one frame.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<string> records = new List<string>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void Frame()
        {
            Time.Advance();
            CheckTriggers();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.Running)
                {
                    mb.started = true;
                    mb.Send("Start");
                }
            }
            // Only Start and Update are sent each frame, with no FixedUpdate or LateUpdate, both
            // of which Unity calls.
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.Running)
                {
                    mb.Send("Update");
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                mb.RunCoroutines();
            }
            Input.EndFrame();
            foreach (Object o in toDestroy.ToArray())
            {
                Object.DestroyImmediate(o);
            }
            toDestroy.Clear();
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
        }

        /// <summary>Unloads everything, as before a new scene.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.DestroyNow();
            }
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            toDestroy.Clear();
            touching.Clear();
            records.Clear();
            Time.Reset();
            Input.Reset();
        }

        /// <summary>Notes a sound, vibration or SDK call for the host's screen.</summary>
        public static void Record(string what) => records.Add(what);

        public static List<string> TakeRecords()
        {
            var result = new List<string>(records);
            records.Clear();
            return result;
        }

        public static IEnumerable<GameObject> Objects => objects;

        /// <summary>The fields the engine serializes: public or [SerializeField], up the class chain.</summary>
        public static IEnumerable<FieldInfo> SerializedFields(Type type) => Serialization.Fields(type);

        private static void CheckTriggers()
        {
            Collider[] active = colliders.Where(c => c.IsLive).ToArray();
            var positions = active.Select(c => c.transform.position).ToArray();
            var now = new List<(Collider, Collider)>();
            for (int i = 0; i < active.Length; i++)
            {
                for (int j = i + 1; j < active.Length; j++)
                {
                    Vector3 d = positions[i] - positions[j], s = (active[i].size + active[j].size) * 0.5f;
                    if (Math.Abs(d.x) <= s.x && Math.Abs(d.y) <= s.y && Math.Abs(d.z) <= s.z)
                    {
                        now.Add((active[i], active[j]));
                    }
                }
            }
            // Only OnTriggerEnter is sent, with no OnTriggerStay or OnTriggerExit, and neither
            // collider needs a Rigidbody, unlike Unity.
            foreach (var (a, b) in now)
            {
                if (!touching.Contains((a, b)) && a.IsLive && b.IsLive)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    if (a.IsLive && b.IsLive)
                    {
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                }
            }
            touching = new HashSet<(Collider, Collider)>(now);
        }
    }

    /// <summary>Copies what the engine serializes: public or [SerializeField] fields.</summary>
    internal static class Serialization
    {
        private static readonly object Skip = new object();

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
            && !typeof(Delegate).IsAssignableFrom(f.FieldType);

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        yield return f;
                    }
                }
            }
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false) { layer = source.layer };
            copy.SetActiveQuiet(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    var made = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(made);
                    map[c] = made;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentT = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        internal static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(type))
            {
                object value = Copy(f.GetValue(from), f.FieldType, map);
                if (value != Skip)
                {
                    f.SetValue(to, value);
                }
            }
        }

        private static object Copy(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || type.IsPrimitive || type.IsEnum || type.IsValueType)
            {
                return value;
            }
            if (value is Object u)
            {
                return map.TryGetValue(u, out Object c) ? c : u;
            }
            if (value is Array array)
            {
                Type e = type.GetElementType();
                var result = Array.CreateInstance(e, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(Copy(array.GetValue(i), e, map), i);
                }
                return result;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = type.GetGenericArguments()[0];
                var result = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    result.Add(Copy(item, e, map));
                }
                return result;
            }
            if ((value.GetType().Attributes & TypeAttributes.Serializable) != 0)
            {
                object result = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, result, value.GetType(), map);
                return result;
            }
            return Skip;
        }
    }
}
