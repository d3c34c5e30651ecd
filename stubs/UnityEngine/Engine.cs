// Stands in for the Unity engine: the world of GameObjects and components, and the frame loop
// that wakes and calls them. No editor, no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The engine's own part, called by the host: empties the world and runs frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int frame;
        internal static string sceneToLoad;
        private static readonly List<(MonoBehaviour owner, string method, float due, float repeat)> invokes = new();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, float due, int frame)> coroutines = new();
        private static readonly List<(GameObject target, float due)> destroys = new();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new();

        public static void Reset(string sceneName)
        {
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            Physics.contacts.Clear();
            Input.Reset();
            frame = 0;
            sceneToLoad = null;
            SceneManager.activeScene = sceneName;
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        private static void Frame()
        {
            // Components added since the last frame get Awake and OnEnable only here, at the start
            // of the next Engine.Step. Unity calls them at once, inside AddComponent or
            // Instantiate, on an active object.
            List<Component> fresh = Components().Where(c => !c.awake).ToList();
            fresh.ForEach(c => c.awake = true);
            fresh.ForEach(c => Send(c, "Awake"));
            fresh.ForEach(c => { if (c is Behaviour b && b.enabled) Send(c, "OnEnable"); });
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }

            // FixedUpdate runs exactly once per frame in this stub, whereas Unity runs it zero or
            // more times depending on elapsed time.
            Call("FixedUpdate");
            foreach (Rigidbody rb in Components().OfType<Rigidbody>())
            {
                rb.transform.position += rb.velocity * Time.fixedDeltaTime;
            }
            Physics.Contacts();

            Input.Poll();
            Call("Update");
            // Agents here move in a straight line toward their destination at full speed, with no
            // navmesh path or acceleration, unlike Unity's NavMeshAgent.
            foreach (NavMeshAgent agent in Components().OfType<NavMeshAgent>().Where(a => a.enabled && a.hasDestination))
            {
                Vector3 way = agent.destination - agent.transform.position;
                float step = agent.speed * Time.deltaTime;
                agent.transform.position = way.magnitude <= step ? agent.destination : agent.transform.position + way.normalized * step;
            }

            RunInvokes();
            RunCoroutines();

            Call("LateUpdate");
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            if (sceneToLoad != null)
            {
                // A requested load only drops objects not marked DontDestroyOnLoad and renames the
                // active scene. Unlike Unity, no objects of the new scene are created.
                objects.Where(o => !o.dontDestroyOnLoad).ToList().ForEach(DestroyNow);
                SceneManager.activeScene = sceneToLoad;
                sceneToLoad = null;
            }
            frame++;
        }

        /// <summary>Every component of every active object, in the order they were made.</summary>
        internal static List<Component> Components()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Components().OfType<MonoBehaviour>().Where(b => b.awake && b.enabled);
        }

        private static void Call(string message)
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
            {
                if (b != null && b.enabled && b.gameObject.activeSelf)
                {
                    Send(b, message);
                }
            }
        }

        /// <summary>Calls the named method of a component, private ones too, as Unity's messages do.</summary>
        internal static void Send(Component c, string message, object argument = null)
        {
            if (!methods.TryGetValue((c.GetType(), message), out MethodInfo method))
            {
                method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(c.GetType(), message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void SendToObject(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
            {
                Send(b, message, argument);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add((owner, method, Time.time + delay, repeat));
        }

        private static void RunInvokes()
        {
            foreach (var call in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (call.owner == null)
                {
                    continue;
                }
                if (call.repeat >= 0)
                {
                    invokes.Add((call.owner, call.method, call.due + call.repeat, call.repeat));
                }
                Send(call.owner, call.method);
            }
        }

        /// <summary>Runs a coroutine to its next yield; what it yields says when it goes on.</summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            float wait = routine.Current is WaitForSeconds w ? w.seconds : 0f;
            coroutines.Add((owner, routine, Time.time + wait, frame + 1));
        }

        private static void RunCoroutines()
        {
            foreach (var c in coroutines.Where(c => c.frame <= frame && c.due <= Time.time).ToList())
            {
                coroutines.Remove(c);
                if (c.owner != null)
                {
                    Resume(c.owner, c.routine);
                }
            }
        }

        internal static void AddDestroy(GameObject target, float delay)
        {
            destroys.Add((target, Time.time + delay));
        }

        private static void DestroyNow(GameObject target)
        {
            // Destroyed objects are simply dropped: no OnDisable or OnDestroy is sent, unlike
            // Unity.
            target.destroyed = true;
            objects.Remove(target);
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is fixed at 0.02 and time is frame × 0.02, so 50 frames make one second. In
        /// Unity, deltaTime follows real frame time.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time => Engine.frame * 0.02f;
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool IsGone => destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.IsGone;
            bool bGone = b is null || b.IsGone;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(GameObject obj, float t = 0f)
        {
            Engine.AddDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.dontDestroyOnLoad = true;
        }

        /// <summary>An active copy: components copied member by member and re-pointed at the copy.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            clone.transform.localScale = original.transform.localScale;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            var map = new Dictionary<object, object> { [original] = clone, [original.transform] = clone.transform };
            foreach (Component c in original.components.Skip(1))
            {
                map[c] = clone.Add((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Component c in original.components.Skip(1))
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(c);
                        // Field values, private ones too, are copied by reference unless they
                        // point at the original or its components, so a list stays shared with the
                        // original. Unity instead copies serialized values.
                        f.SetValue(map[c], value != null && map.TryGetValue(value, out object copy) ? copy : value);
                    }
                }
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        internal bool dontDestroyOnLoad;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public T AddComponent<T>() where T : Component, new()
        {
            return Add(new T());
        }

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awake;
        internal bool started;

        internal override bool IsGone => destroyed || gameObject.destroyed;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>There is no parenting, so the local rotation is the rotation.</summary>
        public Quaternion localRotation { get => rotation; set => rotation = value; }

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool changed = awake && value != isEnabled;
                isEnabled = value;
                if (changed)
                {
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args));
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
