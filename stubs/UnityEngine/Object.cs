// Stand-in for the Unity engine: objects, their components and behaviours. A plain stand-in; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Each object keeps its own name in this stub, so a component's name stays null rather
        /// than giving its GameObject's name as in Unity.
        /// </summary>
        public string name;

        /// <summary>Every live component of type T in the scene, in the order they were added.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object => PlayerLoop.components.OfType<T>().ToArray();

        /// <summary>Destroys a GameObject with its children, or one component, calling OnDestroy on its scripts.</summary>
        public static void Destroy(Object obj)
        {
            // Destruction happens at once here, while Unity defers it until after the current
            // frame's update.
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                    Destroy(child.gameObject);
                foreach (Component component in gameObject.components.ToArray())
                    Destroy(component);
                gameObject.transform.SetParent(null);
            }
            else if (obj is Component component && !component.destroyed)
            {
                component.destroyed = true;
                PlayerLoop.Call(component, "OnDestroy");
                PlayerLoop.components.Remove(component);
                component.gameObject.components.Remove(component);
            }
        }
    }

    public class Component : Object
    {
        internal bool destroyed;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool active
        {
            get => activeSelf;
            set => SetActive(value);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>The components of type T on this object and every object under it, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            IEnumerable<T> found = components.OfType<T>();
            foreach (Transform child in transform.children)
                found = found.Concat(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponentAttribute required in type.GetCustomAttributes<RequireComponentAttribute>(true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                    AddComponent(required.type);
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            PlayerLoop.components.Add(component);
            return component;
        }
    }
}
