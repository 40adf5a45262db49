// Stand-in for the Unity engine (UnityEngine), which no registry serves: a plain scene of objects,
// components and transforms with the members that the game's scripts call. Nothing here renders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    /// <summary>
    /// Base of everything that the scene holds.
    /// </summary>
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>()
        {
            return GameObject.scene.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// A game object leaves the scene with its children; a component leaves its object.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (var child in gameObject.transform.children.ToArray())
                {
                    DestroyImmediate(child.gameObject);
                }
                gameObject.transform.parent = null;
                GameObject.scene.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// This object's components first, then its children's, in order, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform node, List<T> found)
        {
            found.AddRange(node.gameObject.components.OfType<T>());
            foreach (var child in node.children)
            {
                Collect(child, found);
            }
        }

        public void SendMessage(string methodName, object value)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// Every object made, until it is destroyed.
        /// </summary>
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public int layer;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(o => o.active && o.name == name);
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the method on each script of this object, whatever its visibility.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            if (!Call(methodName, value))
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// Calls each component's method of that name and number of parameters, and runs a
        /// returned coroutine to its end. False when no component has one.
        /// </summary>
        internal bool Call(string methodName, params object[] args)
        {
            var received = false;
            foreach (var component in components.ToArray())
            {
                var method = component.GetType()
                    .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                if (method == null)
                {
                    continue;
                }
                received = true;
                if (method.Invoke(component, args) is IEnumerator routine)
                {
                    while (routine.MoveNext())
                    {
                    }
                }
            }
            return received;
        }
    }

    /// <summary>
    /// Position and rotation are kept relative to the parent, and given in world space.
    /// </summary>
    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Quaternion localRotation = Quaternion.identity;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 right
        {
            get { return rotation * new Vector3(1, 0, 0); }
        }

        public Vector3 up
        {
            get { return rotation * new Vector3(0, 1, 0); }
        }

        /// <summary>
        /// Setting it keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }
    }
}
