// Plain stand-in for the Unity engine (UnityEngine.Object and GameObject): only the members the game's
// scripts call, behaving as Unity does where a job depends on it. There is no Unity here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other == null)
                return destroyed;
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Instantiate(original);
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // The flag is set on any object, child or root, whereas Unity honours
            // DontDestroyOnLoad only for root GameObjects or components on them and warns
            // otherwise.
            go.keepOnLoad = true;
        }

        /// <summary>The first live object of type T on an active GameObject.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.Objects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    if (c is T found && !c.destroyed)
                        return found;
                }
            }
            return null;
        }

        /// <summary>Every live object of the type, inactive ones too, as an array of that type.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.Objects())
            {
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                        found.Add(c);
                }
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
                result.SetValue(found[i], i);
            return (Object[])result;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal bool isAsset;
        internal bool activeSelfValue = true;
        private readonly Transform _transform;

        public string tag = "Untagged";

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            _transform = new Transform();
            _transform.gameObject = this;
            components.Add(_transform);
            if (!asset)
                Engine.Register(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (isAsset || destroyed || !activeSelfValue)
                    return false;
                return _transform.parent == null || _transform.parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
                return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            Engine.ActiveChanged(this, was);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy)
                Engine.Wake(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                    return found;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                    found.Add(t);
            }
            return found.ToArray();
        }

        /// <summary>This object's component, else the first of its active children's, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy && !isAsset)
                return default(T);
            T own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (Transform child in _transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>Calls the method by name (private ones too) on every component: how a host clicks.</summary>
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
                Engine.Send(c, methodName);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Objects())
            {
                // The whole name is compared, so a path such as "Parent/Child" never matches here,
                // whereas Unity's Find treats a slash as a step down the hierarchy.
                if (go.activeInHierarchy && go.name == name)
                    return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.Objects())
            {
                // A tag that is not defined simply gives null in this stub, whereas Unity throws a
                // UnityException for it.
                if (go.activeInHierarchy && go.tag == tag)
                    return go;
            }
            return null;
        }
    }
}
