// Stands in for Unity's UnityEngine.Object: the base of everything the engine owns,
// with Unity's null for destroyed objects, Instantiate, Destroy and the Find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Unity's base object, where a destroyed object compares equal to null and tests false, while
    /// Instantiate, Destroy and the Find calls work through the scene manager's object lists.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objectName = string.Empty;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        // Copies the whole hierarchy of a GameObject: the copy is named "name(Clone)",
        // and references into the copied hierarchy point to the copies.
        public static T Instantiate<T>(T original) where T : Object
        {
            // The original is cast to GameObject, so passing a component or any other object
            // throws InvalidCastException here, unlike Unity, which clones a component's whole
            // GameObject and returns the copied component.
            return (T)(Object)((GameObject)(Object)original).Clone(null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)(Object)((GameObject)(Object)original).Clone(parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)((GameObject)(Object)original).Clone(null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)(Object)((GameObject)(Object)original).Clone(parent, true, position, rotation);
        }

        // Takes effect at the end of the frame; a GameObject takes its children with it.
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                SceneManager.toDestroy.Add(obj);
            }
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which keeps the object alive when another scene
        /// loads; here NewScene destroys it with the rest of the scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in SceneManager.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T t)
                {
                    found.Add(t);
                }
                found.AddRange(go.components.OfType<T>());
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }

        // Points the game's own fields that hold objects of the copied hierarchy at their copies.
        internal void Repoint(Dictionary<Object, Object> copies)
        {
            for (Type t = GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(this);
                    if (value is Object o && copies.TryGetValue(o, out Object copy))
                    {
                        field.SetValue(this, copy);
                    }
                    else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        Array copied = (Array)array.Clone();
                        for (int i = 0; i < copied.Length; i++)
                        {
                            if (copied.GetValue(i) is Object element && copies.TryGetValue(element, out Object elementCopy))
                            {
                                copied.SetValue(elementCopy, i);
                            }
                        }
                        field.SetValue(this, copied);
                    }
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
