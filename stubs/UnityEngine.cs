// Stands in for the Unity engine: the types and members that src/ calls, and the little of the engine's
// own work that lets them run. No renderer, no physics solver: contacts come from the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute { }

public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

public static class Engine // the running scene and its frames, which the host builds and calls
{
    public static readonly List<GameObject> scene = new List<GameObject>();
    internal static readonly List<GameObject> destroyed = new List<GameObject>();

    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        var components = scene.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();
        // Bodies and timelines first, as physics runs before Update.
        components.ForEach(c => c.Step());
        var scripts = components.OfType<MonoBehaviour>().ToList();
        foreach (var script in scripts.Where(s => !s.started))
        {
            script.started = true;
            // No Awake or OnEnable is ever called here, unlike Unity, which runs them when an
            // object is created or enabled.
            script.Call("Start", null);
        }
        scripts.ForEach(s => s.Call("Update", null));
        EndFrame();
    }

    public static void EndFrame() // applies the frame's Destroy calls
    {
        foreach (var gameObject in destroyed)
        {
            scene.Remove(gameObject);
            // Only the object itself leaves the scene and its parent's list; its own children
            // stay, whereas Unity's Destroy on a GameObject destroys its children too.
            gameObject.transform.parent?.children.Remove(gameObject.transform);
        }
        destroyed.Clear();
    }
}

public static class Time
{
    public static float timeScale = 1.0f, deltaTime;
}

public static class Random
{
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * System.Random.Shared.Next(int.MaxValue) / (int.MaxValue - 1.0f);
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 up => new Vector2(0.0f, 1.0f);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector3(Vector2 v) => new Vector3 { x = v.x, y = v.y };
}

public struct Vector3
{
    public float x, y;

    public static Vector3 left => new Vector3 { x = -1.0f };
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3 { x = a.x + b.x, y = a.y + b.y };
    public static Vector3 operator *(Vector3 a, float d) => new Vector3 { x = a.x * d, y = a.y * d };
}

public struct Quaternion
{
    public static Quaternion identity => default;
}

public class GameObject
{
    public string name, tag;
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name) // joins the running scene
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.scene.Add(this);
    }

    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value) => activeSelf = value;

    public static GameObject Find(string name) => Engine.scene.Find(o => o.activeSelf && o.name == name);

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    /// <summary>
    /// A message no script handles is silently dropped here; Unity's SendMessage by default logs an
    /// error when nothing receives it.
    /// </summary>
    public void SendMessage(string methodName, object value) => components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Call(methodName, value));
}

public class Component
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    // Clones the object with its components at the position, as the last child of the parent.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
    {
        var clone = new GameObject(original.name) { tag = original.tag };
        foreach (var component in original.components)
        {
            var copy = (Component)component.MemberwiseClone();
            copy.gameObject = clone;
            clone.components.Add(copy);
        }
        clone.transform.position = position;
        clone.transform.parent = parent;
        parent.children.Add(clone.transform);
        return clone;
    }

    public static void Destroy(GameObject gameObject) => Engine.destroyed.Add(gameObject); // at the frame's end

    internal virtual void Step() { }
}

public class MonoBehaviour : Component
{
    internal bool started;

    internal void Call(string methodName, object value)
    {
        var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
    }
}

public class Transform : Component
{
    public Vector3 position;
    public Transform parent;
    internal readonly List<Transform> children = new List<Transform>();

    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];
}

public enum RigidbodyType2D { Dynamic, Static }

public class Rigidbody2D : Component
{
    RigidbodyType2D type;
    public Vector2 velocity;

    public RigidbodyType2D bodyType // a Static body is at rest
    {
        get => type;
        set => (type, velocity) = (value, value == RigidbodyType2D.Static ? default : velocity);
    }

    // A Dynamic body falls under gravity and moves by its velocity; a Static one stays put.
    internal override void Step()
    {
        if (type == RigidbodyType2D.Dynamic)
        {
            // Gravity is a fixed -9.81, applied once per rendered frame with the scaled delta
            // time. Unity's physics instead steps on its fixed timestep, using Physics2D.gravity
            // and the body's gravity scale.
            velocity = velocity + new Vector2(0.0f, -9.81f) * Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
        }
    }
}

public class Collider2D : Component { }

public class Collision2D
{
    public GameObject gameObject;
}

public class AudioSource : Component
{
    public static readonly List<string> played = new List<string>(); // for the host to show

    public void Play() => played.Add(gameObject.name);
}

public class Material
{
    public Vector2 mainTextureOffset;
}

public class MeshRenderer : Component
{
    public Material material = new Material();
}
