// Stand-in for Unity: Component and MonoBehaviour.
using System.Collections;
using System.Linq;

namespace UnityEngine;

public class Component : Object
{
    public GameObject gameObject;
    internal bool awoken, enabled, started;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        return gameObject.Hierarchy().Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }
}

public class MonoBehaviour : Component
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine coroutine = new Coroutine();
        coroutine.stack.Push(routine);
        Engine.coroutines.Add(coroutine);
        Engine.Step(coroutine);
        return coroutine;
    }
}
