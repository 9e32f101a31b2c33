// Stands in for Unity's player loop: the host builds the scene's objects, then calls
// Frame once a frame. The first frame loads the scene (Awake, then OnEnable, in creation
// order); each frame sends Start, FixedUpdate and the physics step, Update, coroutines,
// OnGUI and OnDrawGizmos, then destroys what Destroy named. A script's exception is
// printed, as Unity's console shows it, and the frame goes on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> creation = new List<Component>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loaded;

        // Ends the scene that is running (its objects are destroyed) so that the host can build another.
        public static void NewScene()
        {
            toDestroy.AddRange(objects.Where(go => go.transform.parent == null));
            DestroyNow();
            objects.Clear();
            creation.Clear();
            loaded = false;
            Time.Restart();
            Input.held = false;
            Input.EndFrame();
            Rigidbody2D.overlapping.Clear();
        }

        // A prefab: kept as an asset, never run and never found; only its clones are in the scene.
        public static GameObject Asset(GameObject prefab)
        {
            foreach (GameObject go in prefab.Tree())
            {
                go.isAsset = true;
                objects.Remove(go);
            }
            return prefab;
        }

        public static void Frame(float step)
        {
            if (!loaded)
            {
                loaded = true;
                Wake(creation.OfType<Behaviour>().ToList());
            }
            Time.Advance(step);
            // What is made during the frame starts in the next one, so one list serves the whole frame.
            List<MonoBehaviour> running = creation.OfType<MonoBehaviour>().Where(b => !b.gameObject.isAsset).ToList();
            foreach (MonoBehaviour b in running)
            {
                if (b.isActiveAndEnabled && !b.destroyed && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            if (Time.deltaTime > 0)
            {
                SendAll(running, "FixedUpdate");
                Rigidbody2D.Step(Time.deltaTime);
            }
            SendAll(running, "Update");
            foreach (MonoBehaviour b in running)
            {
                if (b.isActiveAndEnabled && !b.destroyed)
                {
                    b.StepCoroutines();
                }
            }
            GUI.drawn.Clear();
            SendAll(running, "OnGUI");
            Gizmos.drawn.Clear();
            SendAll(running, "OnDrawGizmos");
            DestroyNow();
            Input.EndFrame();
        }

        static void SendAll(List<MonoBehaviour> running, string message)
        {
            foreach (MonoBehaviour b in running)
            {
                if (b.isActiveAndEnabled && !b.destroyed && b.started)
                {
                    Send(b, message);
                }
            }
        }

        internal static void Wake(IEnumerable<Behaviour> behaviours)
        {
            Switched(new List<Behaviour>(), behaviours);
        }

        // Sends Awake, OnEnable and OnDisable to the behaviours whose state changed.
        internal static void Switched(List<Behaviour> activeBefore, IEnumerable<Behaviour> behaviours)
        {
            if (!loaded)
            {
                return;
            }
            foreach (Behaviour b in behaviours.ToList())
            {
                if (b.destroyed || b.gameObject.isAsset)
                {
                    continue;
                }
                if (!b.awoken)
                {
                    if (b.gameObject.activeInHierarchy)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                        if (b.isActiveAndEnabled)
                        {
                            Send(b, "OnEnable");
                        }
                    }
                }
                else if (b.isActiveAndEnabled && !activeBefore.Contains(b))
                {
                    Send(b, "OnEnable");
                }
                else if (!b.isActiveAndEnabled && activeBefore.Contains(b))
                {
                    Send(b, "OnDisable");
                }
            }
        }

        // Messages are found by name on the most derived type first, private ones included.
        internal static void Send(Behaviour b, string message, params object[] args)
        {
            if (!(b is MonoBehaviour))
            {
                return;
            }
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                // Printed as Unity's console shows it; the frame goes on with the next script.
                Console.WriteLine(e.InnerException);
            }
        }

        static void DestroyNow()
        {
            while (toDestroy.Count > 0)
            {
                List<Object> doomed = toDestroy.ToList();
                toDestroy.Clear();
                foreach (Object o in doomed.Where(o => !o.destroyed))
                {
                    List<Component> components = o is GameObject go
                        ? go.Tree().SelectMany(g => g.components).ToList()
                        : new List<Component> { (Component)o };
                    foreach (Behaviour b in components.OfType<Behaviour>().Where(b => b.awoken))
                    {
                        if (b.isActiveAndEnabled)
                        {
                            Send(b, "OnDisable");
                        }
                        Send(b, "OnDestroy");
                    }
                    foreach (Component c in components)
                    {
                        c.destroyed = true;
                        c.gameObject.components.Remove(c);
                        creation.Remove(c);
                    }
                    if (o is GameObject root)
                    {
                        foreach (GameObject g in root.Tree())
                        {
                            g.destroyed = true;
                            objects.Remove(g);
                        }
                        root.transform.SetParent(null, true);
                    }
                }
            }
        }
    }
}
