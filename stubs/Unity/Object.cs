// Stand-in for Unity: Object, where a destroyed object counts as null, Texture and Sprite.
using System;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    private static bool IsNull(Object target) => target is null || target.destroyed || target is Component component && component.gameObject.destroyed;

    public static implicit operator bool(Object target) => !IsNull(target);
    public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => ReferenceEquals(this, other);
    public override int GetHashCode() => base.GetHashCode();

    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        GameObject clone = original.Clone();
        clone.transform.SetParent(parent);
        Engine.Refresh(clone);
        return clone;
    }

    // Takes effect at the end of the frame, as in Unity.
    public static void Destroy(Object target) => Engine.toDestroy.Add((GameObject)target);

    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
}

public class Texture : Object
{
}

public class Sprite : Object
{
}
