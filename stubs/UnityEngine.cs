// Stand-in for the Unity engine, which cannot be had here: the members that the game's scripts call,
// and Engine, the host's side (the scene and one frame step).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public Vector2 normalized { get { float m = MathF.Sqrt(x * x + y * y); return m > 0 ? new Vector2(x / m, y / m) : this; } }
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

public struct Quaternion
{
    /// <summary>
    /// The angles are stored as given, unlike Unity, whose eulerAngles getter returns them brought
    /// into 0 to 360.
    /// </summary>
    public Vector3 eulerAngles;
    public static Quaternion identity => default;
    public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
}

public static class Mathf
{
    public const float Rad2Deg = 180 / MathF.PI;
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
}

public static class Time { public static float deltaTime, time; }

public static class Random
{
    static System.Random random = new System.Random();
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Debug { public static void Log(object message) => Console.Error.WriteLine(message); }

public class SerializeField : Attribute { }

public enum Space { World, Self }

//the host holds the keys down and moves the mouse
public static class Input
{
    public static HashSet<string> keys = new HashSet<string>();
    public static Vector3 mousePosition;
    public static bool GetKey(string name) => keys.Contains(name);
    public static float GetAxisRaw(string axis) => axis == "Horizontal" ? Held("d") - Held("a") : Held("w") - Held("s");
    static float Held(string key) => GetKey(key) ? 1 : 0;
}

//a fixed orthographic camera on the origin: an 800 by 600 pixel screen, 50 pixels a unit
public class Camera
{
    public static Camera main = new Camera();
    public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - 400) / 50, (p.y - 300) / 50, 0);
}

public static class LayerMask
{
    static List<string> layers = new List<string> { "Default" };

    public static int NameToLayer(string name)
    {
        // An unknown name is added as a new layer, unlike Unity, which returns -1 for it.
        if (!layers.Contains(name)) layers.Add(name);
        return layers.IndexOf(name);
    }

    public static int GetMask(params string[] names) => names.Sum(name => 1 << NameToLayer(name));
}

public class Object
{
    public string name;

    //a copy whose components are copies, placed in the scene
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
    {
        var copy = new GameObject(original.name);
        // Only the object's own components are copied, each memberwise; Unity's Instantiate also
        // clones child objects.
        copy.components = original.components.Select(c => c.CopyTo(copy)).ToList();
        copy.transform = copy.GetComponent<Transform>();
        copy.transform.parent = parent;
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    /// <summary>
    /// The object and its children leave the scene at once, unlike Unity, which destroys at the end
    /// of the frame.
    /// </summary>
    public static void Destroy(GameObject obj) => Engine.objects.RemoveAll(g => g.transform.IsChildOf(obj.transform));
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public List<Component> components = new List<Component>();
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public bool CompareTag(string tag) => this.tag == tag;
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.CompareTag(tag));
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
    public bool CompareTag(string tag) => gameObject.CompareTag(tag);

    internal Component CopyTo(GameObject owner)
    {
        var copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion rotation;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    /// <summary>
    /// relativeTo is ignored, unlike Unity, where Space.Self turns the translation by the object's
    /// rotation.
    /// </summary>
    public void Translate(Vector3 translation, Space relativeTo) => position = position + translation;
    public bool IsChildOf(Transform other) => this == other || parent != null && parent.IsChildOf(other);
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);

    //calls the script's own Start, Update or message, if it has one
    internal void Send(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public class WaitForSeconds { public float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

public class Rigidbody2D : Component { }

public abstract class Collider2D : Component
{
    public bool isTrigger;
    public bool enabled = true;

    internal abstract bool Overlaps(Vector2 center, float radius);
}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;

    internal override bool Overlaps(Vector2 center, float r)
    {
        float dx = center.x - transform.position.x, dy = center.y - transform.position.y;
        return dx * dx + dy * dy < (r + radius) * (r + radius);
    }
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);

    internal override bool Overlaps(Vector2 center, float r)
    {
        float dx = MathF.Max(MathF.Abs(center.x - transform.position.x) - size.x / 2, 0);
        float dy = MathF.Max(MathF.Abs(center.y - transform.position.y) - size.y / 2, 0);
        return dx * dx + dy * dy < r * r;
    }
}

public static class Physics2D
{
    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
        Engine.All<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && c.Overlaps(point, radius)).ToArray();
}

public class AudioSource : Component
{
    public bool isPlaying;
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

//a blank placeholder: there is no art here, only its name
public class Sprite : Object { }

public class SpriteRenderer : Component { public Sprite sprite; }

//the host's side: the scene and one frame step, in Unity's order
public static class Engine
{
    public static List<GameObject> objects = new List<GameObject>();
    static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    static List<(IEnumerator routine, float due)> routines = new List<(IEnumerator, float)>();

    //an empty scene, with no key held
    public static void Clear()
    {
        objects.Clear(); started.Clear(); routines.Clear(); Input.keys.Clear();
        Input.mousePosition = default;
        Time.time = 0;
    }

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        var behaviours = All<MonoBehaviour>();
        foreach (var behaviour in behaviours)
            if (started.Add(behaviour)) behaviour.Send("Start");
        Triggers();
        foreach (var behaviour in behaviours)
            behaviour.Send("Update");
        foreach (var due in routines.Where(r => Time.time >= r.due).ToList())
        {
            routines.Remove(due);
            Resume(due.routine);
        }
    }

    internal static List<T> All<T>() => objects.SelectMany(g => g.components).OfType<T>().ToList();

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
            routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    //each frame a collider with a Rigidbody2D stays in a trigger, both are told
    static void Triggers()
    {
        var colliders = All<Collider2D>().Where(c => c.enabled).ToList();
        foreach (var body in colliders.OfType<CircleCollider2D>().Where(c => c.GetComponent<Rigidbody2D>() != null))
            foreach (var trigger in colliders.Where(c => c.isTrigger && c.gameObject != body.gameObject && c.Overlaps(body.transform.position, body.radius)))
            {
                Send(body.gameObject, trigger);
                Send(trigger.gameObject, body);
            }
    }

    static void Send(GameObject target, Collider2D other)
    {
        foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
            behaviour.Send("OnTriggerStay2D", other);
    }
}
