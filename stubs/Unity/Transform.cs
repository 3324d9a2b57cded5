// Stand-in for Unity: Transform, the hierarchy of the objects.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal List<Transform> children = new List<Transform>();

    public Transform parent { get; private set; }
    public Vector3 position;

    public void SetParent(Transform newParent)
    {
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
    }

    public Transform GetChild(int index) => children[index];

    /// <summary>
    /// Matches direct children by exact name only, unlike Unity, whose Find also follows
    /// "/"-separated paths.
    /// </summary>
    public Transform Find(string name) => children.Find(child => child.gameObject.name == name);

    public void SetSiblingIndex(int index)
    {
        parent.children.Remove(this);
        parent.children.Insert(index, this);
    }

    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
}
