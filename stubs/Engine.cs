// Stand-in for the Unity engine, which is not on these machines and is not rebuilt: objects and
// components, the lifecycle of behaviours, coroutines, invokes and the frame loop, with only what
// the scripts of src/, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool Alive => !destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && o.Alive;

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Copies a GameObject with its children and components, references among them pointing
        /// into the copy; the copy is active whatever the original was.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be copied here; Unity also accepts a component and returns the
            // matching component of the copy.
            GameObject copy = Engine.Clone(original as GameObject, map);
            foreach (Component component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                Engine.Remap(component, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(true);
            return copy as T;
        }

        /// <summary>
        /// Destroy acts at once and takes only a GameObject, unlike Unity, which destroys at the
        /// end of the frame and also accepts components.
        /// </summary>
        public static void Destroy(Object obj) => DestroyImmediate(obj);

        public static void DestroyImmediate(Object obj)
        {
            GameObject go = (GameObject)obj;
            if (!go)
                return;
            // Destroying calls only OnDisable on behaviours that are running; Unity also calls
            // OnDestroy, which no script receives here.
            if (go.activeInHierarchy)
                Engine.Walk(go, false);
            go.transform.parent = null;
            Engine.Forget(go);
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static Object FindObjectOfType(Type type) => Engine.Live().FirstOrDefault(type.IsInstanceOfType);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!Engine.building && was != activeInHierarchy)
                Engine.Walk(this, value);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (!Engine.building && activeInHierarchy && component is Behaviour behaviour)
                Engine.Wake(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Children are searched whether active or not, unlike Unity's default, which skips
        /// inactive children.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>
        /// Names are compared whole, so a path with slashes matches nothing, unlike Unity's Find,
        /// which follows such paths.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName) => Engine.Send(this, methodName, new object[0], true);

        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, new[] { value }, true);

        public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, new object[0], options == SendMessageOptions.RequireReceiver);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal override bool Alive => !destroyed && !ReferenceEquals(gameObject, null) && gameObject.Alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// Position and rotation are plain values that ignore the parent, so children do not move
        /// with it, unlike Unity's world-space transform.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>Finds a direct child by name.</summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
    }

    public class Behaviour : Component
    {
        internal bool awoken, started;
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy)
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public void StartCoroutine(string methodName)
        {
            var routine = new Engine.Routine { owner = this, steps = (IEnumerator)Engine.Invoke(GetType().GetMethod(methodName, Engine.Flags), this, null) };
            Engine.routines.Add(routine);
            Engine.Step(routine);
        }

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => ReferenceEquals(r.owner, this));

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.repeats.Add(new Engine.Repeat { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Resources
    {
        /// <summary>Every object, active or not.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            Engine.objects.Cast<Object>().Concat(Engine.objects.SelectMany(g => g.components)).OfType<T>().ToArray();
    }

    /// <summary>
    /// The host's side of the stand-in: scene builds, the frame loop and a reset for tests.
    /// </summary>
    public static class Engine
    {
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Repeat> repeats = new List<Repeat>();
        internal static bool building;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float resumeAt;
        }

        internal class Repeat
        {
            public MonoBehaviour owner;
            public string method;
            public float next, rate;
        }

        /// <summary>
        /// Advances one frame by the given seconds of real time: Start where due, Update, due
        /// coroutines and invokes, then LateUpdate, on enabled behaviours of active objects.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            routines.RemoveAll(r => !r.owner);
            repeats.RemoveAll(r => !r.owner);
            List<Routine> due = routines.ToList();
            List<Component> live = Live().ToList();
            // Bodies only move by their velocity: there is no gravity, no collision and no fixed
            // step, unlike Unity's physics, so collisions reach scripts only as messages sent by
            // the host.
            foreach (Rigidbody body in live.OfType<Rigidbody>())
                body.transform.position += body.velocity * Time.deltaTime;
            List<Behaviour> behaviours = live.OfType<Behaviour>().ToList();
            foreach (Behaviour behaviour in behaviours)
            {
                if (Running(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (Behaviour behaviour in behaviours.Where(b => Running(b) && b.started))
                Call(behaviour, "Update");
            foreach (Routine routine in due.Where(r => routines.Contains(r) && Running(r.owner) && Time.time >= r.resumeAt - 1e-4f))
                Step(routine);
            foreach (Repeat repeat in repeats.ToList().Where(r => Running(r.owner) && Time.time >= r.next - 1e-4f))
            {
                repeat.next += repeat.rate;
                Call(repeat.owner, repeat.method);
            }
            foreach (Behaviour behaviour in behaviours.Where(b => Running(b) && b.started))
                Call(behaviour, "LateUpdate");
        }

        /// <summary>Destroys every object and clears the engine's state, PlayerPrefs among it.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Roots())
                Object.DestroyImmediate(go);
            routines.Clear();
            repeats.Clear();
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1f;
            Time.time = 0f;
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            Application.platform = RuntimePlatform.Android;
            AndroidJavaClass.activity = new AndroidJavaObject();
        }

        internal static List<GameObject> Roots() => objects.Where(g => g.transform.parent == null).ToList();

        internal static IEnumerable<Component> Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();

        static bool Running(Behaviour b) => b.Alive && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>Runs a scene's build; its objects get Awake and OnEnable once all are made.</summary>
        internal static void Build(Action build)
        {
            int first = objects.Count;
            building = true;
            build();
            building = false;
            foreach (GameObject go in objects.Skip(first).ToList())
            {
                if (go.Alive && go.transform.parent == null && go.active)
                    Walk(go, true);
            }
        }

        /// <summary>Tells the behaviours of an object and its active children that they turn on or off.</summary>
        internal static void Walk(GameObject go, bool on)
        {
            foreach (Behaviour behaviour in go.components.OfType<Behaviour>().ToList())
            {
                if (on)
                    Wake(behaviour);
                else if (behaviour.awoken && behaviour.enabled)
                    Call(behaviour, "OnDisable");
            }
            if (!on)
                routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, go));
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.active)
                    Walk(child.gameObject, on);
            }
        }

        internal static void Wake(Behaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.Alive && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                Call(behaviour, "OnEnable");
        }

        internal static void Forget(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToList())
                Forget(child.gameObject);
        }

        internal static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component clone = component.Copy();
                clone.gameObject = copy;
                if (clone is Behaviour behaviour)
                    behaviour.awoken = behaviour.started = false;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        internal static void Remap(Component component, Dictionary<Object, Object> map)
        {
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Flags | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value is Object reference && map.TryGetValue(reference, out Object mapped))
                        field.SetValue(component, mapped);
                    else if (value is Object[] references)
                    {
                        var copies = (Object[])references.Clone();
                        for (int i = 0; i < copies.Length; i++)
                        {
                            if (!ReferenceEquals(copies[i], null) && map.TryGetValue(copies[i], out mapped))
                                copies[i] = mapped;
                        }
                        field.SetValue(component, copies);
                    }
                }
            }
        }

        internal static void Call(Behaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, Flags, null, Type.EmptyTypes, null);
            if (info != null)
                Invoke(info, behaviour, null);
        }

        /// <summary>
        /// Calls the named method, whatever its access, on each component that has it, filling
        /// optional parameters that are not given.
        /// </summary>
        internal static void Send(GameObject go, string method, object[] args, bool requireReceiver)
        {
            bool received = false;
            foreach (Component component in go.components.ToList())
            {
                foreach (MethodInfo info in component.GetType().GetMethods(Flags).Where(m => m.Name == method))
                {
                    ParameterInfo[] parameters = info.GetParameters();
                    if (parameters.Length < args.Length || parameters.Skip(args.Length).Any(p => !p.IsOptional))
                        continue;
                    Invoke(info, component, args.Concat(parameters.Skip(args.Length).Select(p => p.DefaultValue)).ToArray());
                    received = true;
                    break;
                }
            }
            if (!received && requireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        internal static object Invoke(MethodInfo info, object target, object[] args)
        {
            try
            {
                return info.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // An exception in a script method goes on out of Frame or SendMessage to the
                // caller, unlike Unity, which logs it and carries on with the frame.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void Step(Routine routine)
        {
            // Every yielded value other than WaitForSeconds resumes on the next frame; Unity would
            // wait for a yielded coroutine to finish and would resume WaitForEndOfFrame in the
            // same frame.
            if (!routine.steps.MoveNext())
                routines.Remove(routine);
            else
                routine.resumeAt = Time.time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0f);
        }
    }
}
