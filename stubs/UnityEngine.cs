// Stand-in for the Unity engine, which can't run here: only the members that the plugin, the game
// stand-in and the example use. The host names the keys that went down in each frame.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15
    }

    public static class Input
    {
        /// <summary>
        /// The keys that went down in the current frame, set by the host before it runs the frame.
        /// </summary>
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public class Object
    {
        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform parent)
        {
            parent.children.Add(this);
        }

        public Transform Find(string name)
        {
            return children.Find(child => child.gameObject.name == name);
        }
    }

    public class GameObject : Object
    {
        public string name;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// As in Unity, the new component is sent Awake.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            MethodInfo awake = typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            awake?.Invoke(component, null);
            return component;
        }
    }
}
