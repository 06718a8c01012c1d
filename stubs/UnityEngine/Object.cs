// A plain stand-in for the Unity engine: objects, components, transforms and their lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Equality is plain reference equality here, so a destroyed object still differs from null; in
    /// Unity a destroyed Object compares equal to null.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        /// <summary>Deep copy of the original's GameObject tree; references inside the tree point at the copies.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, copies);
            copy.name = source.name + "(Clone)";
            if (parent != null)
                copy.transform.SetParent(parent, false);
            List<Component> components = copies.Values.OfType<Component>().ToList();
            foreach (Component component in components)
                foreach (FieldInfo field in Engine.Fields(component.GetType()))
                    if (field.GetValue(component) is Object value && copies.ContainsKey(value))
                        field.SetValue(component, copies[value]);
            foreach (Component component in components)
                Engine.Send(component, "Awake");
            return (T)copies[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name, false) { tag = source.tag, activeSelf = source.activeSelf };
            copies[source] = copy;
            foreach (Component component in source.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                if (clone is Transform transform)
                    copy.transform = transform;
                copies[component] = clone;
            }
            foreach (GameObject child in source.children)
            {
                GameObject childCopy = Copy(child, copies);
                childCopy.parent = copy;
                copy.children.Add(childCopy);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Takes effect at once and removes the whole GameObject even when given a component;
            // Unity waits until the end of the frame and removes only the given component.
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            if (go.parent != null)
                go.parent.children.Remove(go);
            go.parent = null;
            Kill(go);
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            Engine.objects.Remove(go);
            foreach (GameObject child in go.children)
                Kill(child);
        }

        /// <summary>
        /// Takes only a GameObject: a component fails the cast here, while Unity applies the call
        /// to the component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal List<GameObject> children = new List<GameObject>();
        internal GameObject parent;
        internal bool destroyed, kept;

        public Transform transform { get; internal set; }
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelf && (parent == null || parent.activeInHierarchy); }
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            Engine.objects.Add(this);
            if (withTransform)
                AddComponent<Transform>();
        }

        public void SetActive(bool value)
        {
            // Only sets the flag; Unity also runs OnEnable or OnDisable on the object's scripts.
            activeSelf = value;
        }

        /// <summary>Adds the components named by [RequireComponent] first; a RectTransform replaces the Transform.</summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.type) == null)
                    AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            if (component is Transform transform)
            {
                if (this.transform != null)
                {
                    transform.localPosition = this.transform.localPosition;
                    components.Remove(this.transform);
                }
                components.Insert(0, transform);
                this.transform = transform;
            }
            else
                components.Add(component);
            if (Engine.loading != null)
                Engine.loading.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no object has gives null here; Unity throws when the tag is not defined
            // in its tag list.
            return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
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

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>Self first, then depth first; inactive objects and their children are left out.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(gameObject, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy)
                return;
            found.AddRange(go.components.OfType<T>());
            foreach (GameObject child in go.children)
                Collect(child, found);
        }

        public T GetComponentInParent<T>()
        {
            for (GameObject go = gameObject; go != null; go = go.parent)
                if (go.GetComponent<T>() != null)
                    return go.GetComponent<T>();
            return default(T);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>World position: the parent's position plus the local one (no rotation or scale).</summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent
        {
            get { return gameObject.parent == null ? null : gameObject.parent.transform; }
        }

        public int childCount
        {
            get { return gameObject.children.Count; }
        }

        public Transform GetChild(int index)
        {
            return gameObject.children[index].transform;
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (gameObject.parent != null)
                gameObject.parent.children.Remove(gameObject);
            gameObject.parent = newParent == null ? null : newParent.gameObject;
            if (newParent != null)
                newParent.gameObject.children.Add(gameObject);
            if (worldPositionStays)
                position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot, anchorMin, anchorMax;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls no OnEnable or OnDisable, as Unity's enabled property
        /// does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield at once; each yield then waits one frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(new Engine.Routine { owner = this, routine = routine });
        }

        public void StartCoroutine(string methodName, object value)
        {
            var routine = (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, new[] { value });
            Engine.Run(new Engine.Routine { owner = this, routine = routine, name = methodName });
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.routines.RemoveAll(r => r.owner == this && r.routine == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.routines.RemoveAll(r => r.owner == this);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class CreateAssetMenu : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public class RequireComponent : Attribute
    {
        public Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
