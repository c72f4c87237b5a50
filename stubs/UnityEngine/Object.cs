// A plain stand-in for the Unity engine, written from the game's own calls; no engine is rebuilt here.
// Objects, components and behaviours: what src/ and example/ call, and no more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject copy = new GameObject(original.name + "(Clone)", false);
            copy.tag = original.tag;
            // Only the original's own components are copied, field by field. References to itself
            // or its parts still point at the original, and children are not copied. Unity copies
            // the whole hierarchy and points such references at the copy.
            foreach (Component component in original.components)
            {
                if (component is Transform) continue;
                Component clone = copy.Add((Component)Activator.CreateInstance(component.GetType()));
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(clone, field.GetValue(component));
                    }
                }
            }
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.SetActive(true);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // Only a GameObject can be destroyed in this stub; passing a component makes the cast
            // throw, where Unity would remove just that component.
            Engine.Destroy((GameObject)obj, t);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in Engine.scene)
            {
                if (gameObject.activeInHierarchy) found.AddRange(gameObject.GetComponents<T>());
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; }
        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            activeSelf = active;
            transform = (Transform)Add(new Transform());
            Engine.scene.Add(this);
        }

        public static GameObject Find(string name)
        {
            return Engine.scene.Find(gameObject => gameObject.activeInHierarchy && gameObject.name == name);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = (T)Add(new T());
            // Awake is never sent in this stub; Unity calls it before OnEnable.
            if (activeInHierarchy) Engine.Send(component, "OnEnable");
            return component;
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Engine.SendToTree(this, value ? "OnEnable" : "OnDisable");
        }

        public T GetComponent<T>() where T : Object
        {
            T[] found = GetComponents<T>();
            return found.Length > 0 ? found[0] : null;
        }

        internal T[] GetComponents<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T match) found.Add(match);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Object
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null && child.gameObject.activeInHierarchy) found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T GetComponentInParent<T>() where T : Object
        {
            T found = GetComponent<T>();
            if (found == null && transform.parent != null) found = transform.parent.gameObject.GetComponentInParent<T>();
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Object => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Object => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() where T : Object => gameObject.GetComponentInParent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Routine { owner = this, steps = routine });
        }
    }

    /// <summary>A position in the world that a child keeps relative to its parent.</summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        private Vector3 localPosition;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
                position = world;
            }
        }

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
