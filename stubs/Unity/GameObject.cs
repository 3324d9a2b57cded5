// Stand-in for Unity: GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class GameObject : Object
{
    public Transform transform;
    internal List<Component> components = new List<Component>();
    internal bool kept;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform();
        Add(transform);
        Engine.objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;
    internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        activeSelf = value;
        Engine.Refresh(this);
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        Add(component);
        Engine.Refresh(this);
        return component;
    }

    public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);

    internal IEnumerable<GameObject> Hierarchy() => new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Hierarchy()));

    private void Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
    }

    // Fresh components of the same types; Awake waits for Instantiate.
    internal GameObject Clone()
    {
        // The clone keeps the original name; Unity's Instantiate appends "(Clone)".
        GameObject clone = new GameObject(name) { activeSelf = activeSelf };
        foreach (Component component in components.Skip(1))
        {
            // Field values are not copied here; Unity's Instantiate copies the original's
            // serialized fields.
            clone.Add((Component)Activator.CreateInstance(component.GetType()));
        }
        foreach (Transform child in transform)
        {
            child.gameObject.Clone().transform.SetParent(clone.transform);
        }
        return clone;
    }
}
