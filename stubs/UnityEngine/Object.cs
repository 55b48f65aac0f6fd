// Stand-in for the Unity engine's scene objects: Object, Component, GameObject. An object keeps the
// components it is given; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual void OnAdded()
        {
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : Component
        {
            var component = Activator.CreateInstance<T>();
            component.gameObject = this;
            _components.Add(component);
            component.OnAdded();
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var c in _components)
                if (c is T found)
                    return found;
            return null;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }
}
