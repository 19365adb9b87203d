// Stand-in for the game engine's player: the scene, the messages found by name, coroutines,
// invokes, destroys at the end of the frame, triggers, levels and the frame itself. Members marked
// "host only" are called by host/ (and the tests through it), never by src/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object wait;
        internal int frame;
        internal double resumeAt;
    }

    public static class Engine
    {
        internal class Invoke
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal double due;
            internal float rate;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly List<Component> deferred = new List<Component>();
        static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int deferDepth;
        static bool makingTemplates;
        internal static int pendingLevel = -1;

        // Host only: errors and exceptions logged since the last Reset.
        public static readonly List<string> errors = new List<string>();

        static int frameCount;

        // Host only: a fresh engine, with no objects, levels or resources.
        public static void Reset()
        {
            scene.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            deferred.Clear();
            levels.Clear();
            touching.Clear();
            errors.Clear();
            Resources.assets.Clear();
            Input.Clear();
            deferDepth = 0;
            pendingLevel = -1;
            frameCount = 0;
            Time.now = 0;
            Time.timeScale = 1f;
            // A fixed seed repeats every run; the Unity player seeds its generator differently at
            // each start.
            Random.seed = 0;
        }

        // Host only: registers a level and the code that builds its objects; levels are numbered
        // in the order registered.
        public static void AddLevel(string name, Action build)
        {
            levels.Add(new KeyValuePair<string, Action>(name, build));
        }

        // Host only: the objects made inside are templates outside the scene (prefabs for
        // Resources and Settings): no messages, not found by Find.
        public static void MakeTemplates(Action make)
        {
            makingTemplates = true;
            try
            {
                make();
            }
            finally
            {
                makingTemplates = false;
            }
        }

        // Host only: loads level 0, as the player does when it starts.
        public static void LoadFirstLevel()
        {
            LoadLevelNow(0, false);
        }

        internal static int LevelIndex(string name)
        {
            return levels.FindIndex(l => l.Key == name);
        }

        internal static void Register(GameObject go)
        {
            if (makingTemplates)
                go.isTemplate = true;
            else
                scene.Add(go);
        }

        internal static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out Type found))
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (Type t in a.GetTypes())
                        if (t.Name == name && typeof(Component).IsAssignableFrom(t))
                            found = t;
                types[name] = found;
            }
            return found;
        }

        // Awake then Main, at once or, while a level is being built, once it is whole.
        internal static void Awaken(Component c)
        {
            if (c.owner.isTemplate)
                return;
            deferred.Add(c);
            FlushDeferred();
        }

        internal static GameObject Instantiate(GameObject original, Vector3? position, Quaternion? rotation)
        {
            deferDepth++;
            GameObject go = Clone(original);
            deferDepth--;
            go.name = original.name + "(Clone)";
            if (position.HasValue)
                go.transform.position = position.Value;
            if (rotation.HasValue)
                go.transform.rotation = rotation.Value;
            FlushDeferred();
            return go;
        }

        static GameObject Clone(GameObject original)
        {
            GameObject go = new GameObject(original.name);
            go.tag = original.tag;
            Transform from = original.transform, to = go.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component copy = c.CloneFor(go);
                go.components.Add(copy);
                Awaken(copy);
            }
            foreach (Transform child in from.children)
                Clone(child.gameObject).transform.SetParentLocal(to);
            return go;
        }

        static void FlushDeferred()
        {
            if (deferDepth > 0)
                return;
            while (deferred.Count > 0)
            {
                Component c = deferred[0];
                deferred.RemoveAt(0);
                Deliver(c, "Awake", null, false);
                Deliver(c, "Main", null, false);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                go.components.ForEach(c => c.destroyed = true);
                Transform parent = go.transform.parent;
                if (parent != null)
                    parent.children.Remove(go.transform);
                scene.Remove(go);
            }
            else
            {
                Component c = (Component)obj;
                c.owner.components.Remove(c);
            }
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
                received |= Deliver(c, name, value, hasValue);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Calls the script's method of that name, the most derived declaration first; one that
        // returns IEnumerator is started as a coroutine. False when the script has no such method.
        static bool Deliver(Component c, string name, object value, bool hasValue)
        {
            MonoBehaviour script = c as MonoBehaviour;
            if (script == null || script.destroyed)
                return false;
            MethodInfo m = FindMethod(script.GetType(), name, value, hasValue);
            if (m == null)
                return false;
            if (Call(script, m, value) is IEnumerator routine)
                StartCoroutine(script, routine);
            return true;
        }

        internal static object Call(MonoBehaviour script, string name, object value, bool hasValue)
        {
            return Call(script, FindMethod(script.GetType(), name, value, hasValue), value);
        }

        static object Call(MonoBehaviour script, MethodInfo m, object value)
        {
            try
            {
                return m.Invoke(script, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo FindMethod(Type type, string name, object value, bool hasValue)
        {
            string key = type.FullName + "." + name + "/" + (hasValue ? (value == null ? "null" : value.GetType().FullName) : "");
            if (methods.TryGetValue(key, out MethodInfo found))
                return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name != name || ps.Length > 1)
                        continue;
                    if (ps.Length == 1 && !(hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))))
                        continue;
                    if (found == null || ps.Length == 1)
                        found = m;
                }
            }
            methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.owner == null)
            {
                co.done = true;
                return;
            }
            try
            {
                co.done = !co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.done = true;
            }
            if (co.done)
                return;
            co.wait = co.routine.Current;
            co.frame = frameCount;
            if (co.wait is WaitForSeconds w)
                co.resumeAt = Time.now + w.seconds;
        }

        static void Resume(bool afterPhysics)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                bool nextFrame = co.frame < frameCount;
                bool ready;
                if (co.wait is WaitForFixedUpdate)
                    ready = afterPhysics && nextFrame;
                else if (afterPhysics)
                    ready = false;
                else if (co.wait is WaitForSeconds)
                    ready = nextFrame && Time.now >= co.resumeAt - 1e-6;
                else if (co.wait is Coroutine inner)
                    ready = inner.done;
                else
                    ready = nextFrame;
                if (ready)
                    Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes()
        {
            foreach (Invoke i in invokes.ToArray())
            {
                if (i.owner == null)
                    invokes.Remove(i);
                else if (Time.now >= i.due - 1e-6 && invokes.Contains(i))
                {
                    i.due += i.rate;
                    Deliver(i.owner, i.methodName, null, false);
                }
            }
        }

        static List<Behaviour> Behaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in scene.ToArray())
                foreach (Component c in go.components)
                    if (c is Behaviour b && !b.destroyed)
                        list.Add(b);
            return list;
        }

        static void Broadcast(string name)
        {
            foreach (Behaviour b in Behaviours())
                if (b.started && b.enabled)
                    Deliver(b, name, null, false);
        }

        // Trigger pairs: one collider is a trigger, one of the two objects (or a parent) has a
        // Rigidbody, and their world boxes newly overlap.
        static void Triggers()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in scene)
                foreach (Component c in go.components)
                    if (c is Collider col && col.enabled && !col.destroyed)
                        colliders.Add(col);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Overlap is tested on world boxes here, where Unity tests the colliders' real
                    // shapes.
                    if (!a.isTrigger && !b.isTrigger || !HasBody(a.transform) && !HasBody(b.transform) || !a.bounds.Intersects(b.bounds))
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                        entered.Add((a, b));
                }
            }
            touching = now;
            // Only OnTriggerEnter is sent; Unity also sends OnTriggerStay while a pair overlaps
            // and OnTriggerExit when it parts.
            foreach ((Collider a, Collider b) in entered)
            {
                SendMessage(a.gameObject, "OnTriggerEnter", b, true, SendMessageOptions.DontRequireReceiver);
                SendMessage(b.gameObject, "OnTriggerEnter", a, true, SendMessageOptions.DontRequireReceiver);
            }
        }

        static bool HasBody(Transform t)
        {
            return t != null && (t.GetComponent(typeof(Rigidbody)) != null || HasBody(t.parent));
        }

        static void LoadLevelNow(int index, bool sendLoaded)
        {
            pendingLevel = -1;
            foreach (GameObject go in scene.ToArray())
                if (go.transform.parent == null && !go.persistent)
                    DestroyNow(go);
            deferDepth++;
            levels[index].Value();
            deferDepth--;
            FlushDeferred();
            if (sendLoaded)
                foreach (Behaviour b in Behaviours())
                    Deliver(b, "OnLevelWasLoaded", index, true);
        }

        // Host only: one frame of 1/60 s of real time.
        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = Time.timeScale / 60f;
            Time.now += Time.deltaTime;
            foreach (Behaviour b in Behaviours())
            {
                if (b.started || !b.enabled)
                    continue;
                b.started = true;
                if (b is Animation a)
                    a.PlayAutomatically();
                else
                    Deliver(b, "Start", null, false);
            }
            // Exactly one FixedUpdate per frame here; Unity runs it on its own fixed step, zero or
            // more times per frame.
            Broadcast("FixedUpdate");
            Triggers();
            Resume(true);
            Broadcast("Update");
            RunInvokes();
            Resume(false);
            foreach (Behaviour b in Behaviours())
                if (b is Animation a && a.enabled)
                    a.Advance(Time.deltaTime);
            Broadcast("LateUpdate");
            // OnGUI is called once per frame here; Unity calls it for each GUI event, at least a
            // layout and a repaint.
            Broadcast("OnGUI");
            foreach (KeyValuePair<Object, double> d in destroys.ToArray())
            {
                if (Time.now >= d.Value - 1e-6)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            if (pendingLevel >= 0)
                LoadLevelNow(pendingLevel, true);
            Input.EndFrame();
        }
    }
}
