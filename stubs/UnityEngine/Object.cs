// Stand-in for the Unity engine: objects, components and the transform hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    // A destroyed object equals null, as in Unity.
    public static bool operator ==(Object a, Object b)
    {
        bool aGone = ReferenceEquals(a, null) || a.destroyed;
        bool bGone = ReferenceEquals(b, null) || b.destroyed;
        return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => base.Equals(other);
    public override int GetHashCode() => base.GetHashCode();

    // Fields that point into the original, each component's gameObject among them, point at the clones.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var map = new Dictionary<Object, Object>();
        foreach (var o in original.Tree())
        {
            var copy = new GameObject(o.name) { tag = o.tag };
            map[o] = copy;
            copy.components.Clear();
            foreach (var c in o.components)
            {
                // MemberwiseClone copies every field, private ones too, and shares lists other
                // than List<Transform> with the original. Unity instead copies only serialized
                // fields, into new lists.
                var clone = (Component)c.MemberwiseClone();
                map[c] = clone;
                copy.components.Add(clone);
            }
        }
        foreach (var c in map.Values.OfType<Component>())
        {
            for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out var clone))
                    {
                        field.SetValue(c, clone);
                    }
                    else if (value is List<Transform> children)
                    {
                        field.SetValue(c, children.ConvertAll(child => (Transform)map[child]));
                    }
                }
            }
        }
        var root = (GameObject)map[original];
        root.name = original.name + "(Clone)";
        root.transform.parent = null;
        root.transform.position = position;
        return root;
    }

    // The object and its children leave the scene at once; each behaviour then gets OnDestroy.
    public static void Destroy(Object obj)
    {
        // Passing a component does nothing in this stub, unlike Unity, which removes the component
        // from its object.
        if (!(obj is GameObject gameObject) || gameObject.destroyed)
        {
            return;
        }
        var tree = gameObject.Tree();
        gameObject.transform.parent = null;
        foreach (var o in tree)
        {
            o.destroyed = true;
            Engine.objects.Remove(o);
            o.components.ForEach(c => c.destroyed = true);
        }
        foreach (var c in tree.SelectMany(o => o.components))
        {
            Engine.Call(c, "OnDestroy", null);
        }
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public SceneManagement.Scene scene => default;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public bool CompareTag(string tag) => this.tag == tag;

    // Calls the method on every enabled behaviour that has it; false when none has it.
    public bool SendMessage(string methodName, object value)
    {
        // With no receiver this stub returns false silently, whereas Unity's SendMessage returns
        // nothing and by default logs an error.
        bool received = false;
        foreach (var c in components.ToArray())
        {
            if (c is Behaviour b && b.enabled && !b.destroyed)
            {
                received |= Engine.Call(c, methodName, value);
            }
        }
        return received;
    }

    // The object and all objects below it, parents first.
    internal List<GameObject> Tree()
    {
        var tree = new List<GameObject> { this };
        foreach (var child in transform.children)
        {
            tree.AddRange(child.gameObject.Tree());
        }
        return tree;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
}

public class Behaviour : Component
{
    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken;
    internal bool started;

    // Runs to the first yield now; the engine resumes it after Update.
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            Engine.coroutines.Add((this, routine));
        }
    }
}

public class Transform : Component
{
    public Vector3 localPosition;
    Transform parentTransform;
    internal List<Transform> children = new();

    public Vector3 position
    {
        get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
        set => localPosition = parentTransform == null ? value : value - parentTransform.position;
    }

    // Keeps the world position, as assigning a parent does in Unity.
    public Transform parent
    {
        get => parentTransform;
        set
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            position = world;
        }
    }
}
