// Stand-in for Unity: the engine loop. The host runs each frame with Frame(deltaTime).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<GameObject> toDestroy = new List<GameObject>();
    internal static List<Coroutine> coroutines = new List<Coroutine>();

    public static int CoroutineCount => coroutines.Count;

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Component[] components = objects.SelectMany(o => o.components).ToArray();
        foreach (Component component in components.Where(c => c.enabled && !c.started))
        {
            component.started = true;
            Call(component, "Start");
        }
        // Only Start and Update run each frame here; Unity also calls FixedUpdate and LateUpdate,
        // which this stub never calls.
        foreach (Component component in components.Where(c => c.enabled && c.started))
        {
            Call(component, "Update");
        }
        // These coroutines belong to no object, so they keep running after their object is
        // disabled or destroyed; Unity stops them then.
        foreach (Coroutine coroutine in coroutines.ToArray())
        {
            if ((coroutine.wait -= deltaTime) <= 0)
            {
                Step(coroutine);
            }
        }
        foreach (GameObject gameObject in toDestroy.ToArray())
        {
            Kill(gameObject);
        }
        toDestroy.Clear();
        Input.pressed = null;
    }

    internal static void Call(Component component, string method)
    {
        component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
    }

    // Awake and OnEnable, or OnDisable, where a component's active state has changed.
    internal static void Refresh(GameObject gameObject)
    {
        bool active = gameObject.activeInHierarchy && !gameObject.destroyed;
        foreach (Component component in gameObject.components.ToArray())
        {
            if (active && !component.enabled)
            {
                component.enabled = true;
                if (!component.awoken)
                {
                    component.awoken = true;
                    Call(component, "Awake");
                }
                Call(component, "OnEnable");
            }
            else if (!active && component.enabled)
            {
                component.enabled = false;
                Call(component, "OnDisable");
            }
        }
        foreach (Transform child in gameObject.transform)
        {
            Refresh(child.gameObject);
        }
    }

    // OnDisable runs while the whole hierarchy still stands; then it is gone.
    internal static void Kill(GameObject gameObject)
    {
        foreach (GameObject dead in gameObject.Hierarchy())
        {
            dead.destroyed = true;
        }
        // No OnDestroy is called in this stub, whereas Unity calls it on each destroyed component.
        Refresh(gameObject);
        gameObject.transform.SetParent(null);
        objects.RemoveAll(o => o.destroyed);
    }

    // Up to the next yield: null waits a frame, WaitForSeconds its seconds, an IEnumerator runs first.
    internal static void Step(Coroutine coroutine)
    {
        while (coroutine.stack.Count > 0)
        {
            IEnumerator routine = coroutine.stack.Peek();
            if (!routine.MoveNext())
            {
                coroutine.stack.Pop();
            }
            else if (routine.Current is IEnumerator nested)
            {
                coroutine.stack.Push(nested);
            }
            else
            {
                coroutine.wait = routine.Current is WaitForSeconds wait ? wait.seconds : 0;
                return;
            }
        }
        coroutines.Remove(coroutine);
    }
}

public class Coroutine
{
    internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal float wait;
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public static class Time
{
    public static float deltaTime;
}
