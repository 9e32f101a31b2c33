// Stands in for Unity's GameObject, Component, Behaviour and MonoBehaviour:
// components, tags, activation and the messages Unity sends to scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true;

        public Transform transform { get; private set; }
        /// <summary>
        /// This stub accepts any string as a tag. Unity throws when a tag that is not defined in
        /// the project is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            SceneManager.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == active)
            {
                return;
            }
            var before = Behaviours().Where(b => b.isActiveAndEnabled).ToList();
            active = value;
            SceneManager.Switched(before, Behaviours());
        }

        internal IEnumerable<Behaviour> Behaviours()
        {
            foreach (Behaviour b in components.OfType<Behaviour>().ToList())
            {
                yield return b;
            }
            foreach (Transform child in transform.children.ToList())
            {
                foreach (Behaviour b in child.gameObject.Behaviours())
                {
                    yield return b;
                }
            }
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
            {
                foreach (GameObject go in child.gameObject.Tree())
                {
                    yield return go;
                }
            }
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            SceneManager.creation.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            var component = Activator.CreateInstance<T>();
            if (component is Transform)
            {
                // A RectTransform takes the place of the plain Transform, keeping the hierarchy.
                var rect = (Transform)(Component)component;
                rect.TakePlace(transform);
                components[components.IndexOf(transform)] = rect;
                transform = rect;
                rect.gameObject = this;
                return component;
            }
            Attach(component);
            if (component is Behaviour b)
            {
                SceneManager.Wake(new[] { b });
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Tree().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        public static GameObject Find(string name)
        {
            // The name is matched whole here, so a name containing '/' finds only an object with
            // exactly that name. Unity reads such a name as a path down the hierarchy.
            return SceneManager.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that no object carries gives an empty array here. Unity throws if the tag is
            // not defined in the project.
            return SceneManager.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        internal GameObject Clone(Transform parent, bool worldSpace, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(parent, copies);
            copy.name = name + "(Clone)";
            if (worldSpace)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            foreach (Object o in copies.Values)
            {
                o.Repoint(copies);
            }
            if (parent == null || !parent.gameObject.isAsset)
            {
                SceneManager.Wake(copy.Behaviours());
            }
            return copy;
        }

        GameObject CopyTree(Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(name);
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.tag = tag;
            copy.active = active;
            copy.isAsset = parent != null && parent.gameObject.isAsset;
            if (copy.isAsset)
            {
                SceneManager.objects.Remove(copy);
            }
            copy.transform.CopyFrom(transform);
            copy.transform.SetParent(parent, false);
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                var cc = (Component)c.ShallowCopy();
                cc.Cloned();
                copies[c] = cc;
                copy.Attach(cc);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CopyTree(copy.transform, copies);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // A copy made by Instantiate starts afresh; components with state of their own copy it here.
        internal virtual void Cloned()
        {
            destroyed = false;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken;
        internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled)
                {
                    return;
                }
                bool wasActive = isActiveAndEnabled;
                isEnabled = value;
                SceneManager.Switched(wasActive ? new List<Behaviour> { this } : new List<Behaviour>(), new[] { this });
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && gameObject.activeInHierarchy; }
        }

        internal override void Cloned()
        {
            base.Cloned();
            awoken = false;
            started = false;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        // Runs the routine up to its first yield now, then one step a frame after Update.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
            return new Coroutine();
        }

        internal void StepCoroutines()
        {
            foreach (IEnumerator routine in coroutines.ToList())
            {
                // Each routine moves one step a frame whatever it yields, so a yielded wait or
                // nested routine still resumes after a single frame here. Unity waits for what is
                // yielded.
                if (!routine.MoveNext())
                {
                    coroutines.Remove(routine);
                }
            }
        }
    }

    public sealed class Coroutine
    {
    }
}
