// Stand-in for the Unity engine (the host): the members that Dino Game, its start and tests call,
// and Host, Unity's frame loop. Nothing is drawn; sounds are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public string name { get; set; }

    // a destroyed object equals null, as in Unity
    public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => base.Equals(other);
    public override int GetHashCode() => base.GetHashCode();

    /// <summary>
    /// Here the object is removed at once and only OnDisable is sent; Unity defers destruction to
    /// the end of the frame and also calls OnDestroy.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is GameObject g)
        {
            g.Send("OnDisable");
            g.Remove();
            g.transform.parent = null;
        }
        obj.destroyed = true;
    }

    public static void Destroy(Object obj, float t) => Host.Later(t, obj, () => Destroy(obj));

    // clones the prefab with its children and components into the running scene
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Clone(original, position - original.transform.position, null);

    /// <summary>
    /// Unlike Unity, the clone keeps the original name without "(Clone)", Instantiate's rotation is
    /// ignored, and components are copied shallowly, so references into the prefab are not
    /// remapped.
    /// </summary>
    static GameObject Clone(GameObject original, Vector3 offset, Transform parent)
    {
        GameObject g = new GameObject(original.name) { tag = original.tag };
        g.transform.position = original.transform.position + offset;
        g.transform.parent = parent;
        foreach (Component c in original.GetComponents<Component>().Where(c => !(c is Transform)))
            g.Add((Component)c.MemberwiseClone());
        foreach (Transform child in original.transform)
            Clone(child.gameObject, offset, g.transform);
        return g;
    }
}

public class GameObject : Object
{
    readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Host.scene.Add(this);
    }

    public string tag { get; set; } = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public Transform transform { get; private set; }
    public GameObject gameObject => this;

    public static GameObject Find(string name) => Host.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    /// <summary>
    /// Activating sends no OnEnable here, unlike Unity.
    /// </summary>
    public void SetActive(bool value)
    {
        if (!value)
            Send("OnDisable");
        activeSelf = value;
    }

    public bool CompareTag(string tag) => this.tag == tag;

    public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

    internal Component Add(Component c)
    {
        c.gameObject = this;
        // a RectTransform takes the place of the Transform
        if (c is Transform t)
        {
            components.Remove(transform);
            transform = t;
        }
        components.Add(c);
        return c;
    }

    /// <summary>
    /// A missing receiver is ignored here, while Unity by default logs an error.
    /// </summary>
    public void SendMessage(string methodName, object value)
    {
        foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
            b.Call(methodName, value);
    }

    // to the awake, enabled behaviours of this active object and its children
    internal void Send(string message)
    {
        if (!activeInHierarchy)
            return;
        foreach (MonoBehaviour b in GetComponents<MonoBehaviour>().Where(b => b.awake && b.enabled))
            b.Call(message, null);
        foreach (Transform child in transform)
            child.gameObject.Send(message);
    }

    // out of the scene, with its children and components
    internal void Remove()
    {
        foreach (Transform child in transform)
            child.gameObject.Remove();
        foreach (Component c in components)
            c.destroyed = true;
        destroyed = true;
        Host.scene.Remove(this);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
}

public class Behaviour : Component
{
    /// <summary>
    /// A plain field: changing it calls no OnEnable or OnDisable, unlike Unity.
    /// </summary>
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awake, started;

    // the named method, private ones too
    internal object Call(string methodName, object value)
    {
        if (destroyed)
            return null;
        MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
    }

    public void Invoke(string methodName, float time) => Host.Later(time, this, () => Call(methodName, null), methodName);
    public void CancelInvoke(string methodName) => Host.timers.RemoveAll(t => t.owner == this && t.name == methodName);

    public void StartCoroutine(string methodName, object value) => Resume((IEnumerator)Call(methodName, value));

    void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
            Host.Later((routine.Current as WaitForSeconds)?.seconds ?? 0, this, () => Resume(routine));
    }
}

public class Transform : Component, IEnumerable
{
    readonly List<Transform> children = new List<Transform>();
    Transform parentTransform;

    public Vector3 position;
    public Vector3 eulerAngles;

    public Transform parent
    {
        get => parentTransform;
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public void Rotate(Vector3 eulers) => eulerAngles += eulers;

    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

public class RectTransform : Transform
{
    public Vector2 anchoredPosition;
}

public class Collider2D : Behaviour { }

public class Rigidbody2D : Component
{
    public Vector2 velocity;

    // becomes velocity at the next step (0.02 s at mass 1)
    public void AddForce(Vector2 force) => Host.Later(0, this, () => velocity = new Vector2(velocity.x + force.x * 0.02f, velocity.y + force.y * 0.02f));
}

public class Camera : Behaviour
{
    public static Camera main => Host.scene.FirstOrDefault(g => g.activeInHierarchy && g.CompareTag("MainCamera"))?.GetComponent<Camera>();
}

public class Sprite : Object { }
public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine($"sound {clip.name} at {position}");
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 zero => new Vector2(0, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public override string ToString() => $"({x}, {y})";
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public override string ToString() => $"({x}, {y}, {z})";
}

public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}

public class WaitForSeconds
{
    public readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class SerializeField : Attribute { }

public enum KeyCode
{
    Escape
}

public static class Input
{
    public static bool GetKeyDown(KeyCode key) => Host.pressed.Contains(key);
}

public static class Time
{
    public static float timeScale = 1;
    public static float deltaTime;
}

public static class Application
{
    /// <summary>
    /// Assignable here so tests can redirect saves; in Unity it is a read-only property.
    /// </summary>
    public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DinoGame")).FullName;
}

// the frame loop that Unity runs, and the running scene
public static class Host
{
    public static readonly List<GameObject> scene = new List<GameObject>();
    // keys down in the next frame
    public static readonly List<KeyCode> pressed = new List<KeyCode>();
    internal static readonly List<(float time, Object owner, Action action, string name)> timers = new List<(float, Object, Action, string)>();
    static float time;

    internal static void Later(float delay, Object owner, Action action, string name = null) => timers.Add((time + delay, owner, action, name));

    /// <summary>
    /// New objects get Awake only at the next step, while Unity calls Awake as soon as an active
    /// object is created or instantiated.
    /// </summary>
    public static void Step(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        time += Time.deltaTime;
        foreach (var timer in timers.Where(t => t.time <= time).OrderBy(t => t.time).ToList())
        {
            timers.Remove(timer);
            if (timer.owner != null)
                timer.action();
        }
        foreach (MonoBehaviour b in Behaviours().Where(b => !b.awake))
        {
            b.awake = true;
            b.Call("Awake", null);
            if (b.enabled)
                b.Call("OnEnable", null);
        }
        foreach (MonoBehaviour b in Behaviours().Where(b => !b.started && b.enabled))
        {
            b.started = true;
            b.Call("Start", null);
        }
        foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && b.gameObject.activeInHierarchy))
            b.Call("Update", null);
        pressed.Clear();
    }

    static List<MonoBehaviour> Behaviours() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

    // OnDisable to every component, then every object is gone
    public static void EndScene()
    {
        List<GameObject> roots = scene.Where(g => g.transform.parent == null).ToList();
        roots.ForEach(g => g.Send("OnDisable"));
        roots.ForEach(g => g.Remove());
        timers.Clear();
    }
}
