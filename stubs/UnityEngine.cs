// A stand-in for the parts of Unity that the game calls, not the engine: it draws and sounds nothing.
#pragma warning disable CS0660, CS0661
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static bool running = true;
    internal static double now;
    internal static KeyCode[] keys;
    internal static string scene;
    public static Dictionary<string, Action> scenes = new();
    internal static List<GameObject> objects = new(), doomed = new();
    static List<(MonoBehaviour owner, double due, Action run)> timers = new();
    static HashSet<(GameObject, GameObject)> touching = new();

    // Collisions, Start before the first Update, Update, timers due but not set this frame, Destroy.
    public static void Frame(float seconds, params KeyCode[] down)
    {
        Time.deltaTime = seconds;
        now += seconds;
        keys = down;
        var waiting = timers.ToArray();
        Collide();
        foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (!behaviour.started)
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            behaviour.Send("Update");
        }
        foreach (var timer in waiting.Where(t => t.due <= now && timers.Remove(t) && t.owner != null))
        {
            timer.run();
        }
        doomed.ForEach(o => o.Kill());
        doomed.Clear();
    }

    internal static void After(MonoBehaviour owner, float seconds, Action run) => timers.Add((owner, now + seconds, run));

    // A pair (a, b) of active boxes overlapping in x and y tells a when it starts and ends.
    static void Collide()
    {
        var boxes = objects.Where(o => o.activeSelf && o.GetComponent<BoxCollider>() != null).ToArray();
        var touch = boxes.SelectMany(a => boxes.Where(b => Touch(a, b)).Select(b => (a, b))).ToHashSet();
        Tell(touch.Except(touching), "OnCollisionEnter");
        Tell(touching.Except(touch), "OnCollisionExit");
        touching = touch;
    }

    /// <summary>
    /// This stub compares only x and y and ignores rotation, unlike Unity, whose box colliders turn
    /// with their transform and overlap in three dimensions.
    /// </summary>
    static bool Touch(GameObject a, GameObject b)
    {
        Vector3 p = a.transform.position, q = b.transform.position;
        Vector3 s = a.GetComponent<BoxCollider>().size, t = b.GetComponent<BoxCollider>().size;
        return a != b && Math.Abs(p.x - q.x) <= (s.x + t.x) / 2 && Math.Abs(p.y - q.y) <= (s.y + t.y) / 2;
    }

    static void Tell(IEnumerable<(GameObject a, GameObject)> pairs, string message)
    {
        foreach (var behaviour in pairs.Where(p => p.a != null).SelectMany(p => p.a.components).OfType<MonoBehaviour>().ToArray())
        {
            // The Collision passed here is empty, while Unity's Collision carries the other
            // collider and its contact points.
            behaviour.Send(message, new Collision());
        }
    }
}

public class Object
{
    public string name;
    internal bool destroyed;

    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

    /// <summary>
    /// The copy keeps the original's name in this stub, while Unity appends (Clone) to the name.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        original.components.ForEach(c => copy.Add(c.Copy()));
        return copy;
    }

    public static T[] FindObjectsOfType<T>() =>
        Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();
}

// Made while no scene is loaded, it is an asset and does not run.
public class GameObject : Object
{
    internal List<Component> components = new();
    public Transform transform { get; } = new Transform();
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        if (Engine.scene != null)
        {
            Engine.objects.Add(this);
        }
    }

    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

    internal Component Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        if (Engine.objects.Contains(this))
        {
            (component as MonoBehaviour)?.Send("Awake");
        }
        return component;
    }

    internal void Kill()
    {
        destroyed = true;
        components.ForEach(c => c.destroyed = true);
        Engine.objects.Remove(this);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    internal Component Copy() => (Component)MemberwiseClone();
}

public class MonoBehaviour : Component
{
    internal bool started;

    internal void Send(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            Engine.After(this, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => StartCoroutine(routine));
        }
    }

    public void Invoke(string methodName, float time) => Engine.After(this, time, () => Send(methodName));
}

public class Transform
{
    public Vector3 position;
    internal Quaternion rotation;
    public Vector3 eulerAngles => rotation.euler;

    // Moves in local space: the step turns with the rotation about z.
    public void Translate(float x, float y, float z)
    {
        double r = rotation.euler.z * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
        position += new Vector3((float)(x * cos - y * sin), (float)(x * sin + y * cos), z);
    }
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
}

public struct Quaternion
{
    internal Vector3 euler;
    public static Quaternion Euler(float x, float y, float z) => new Quaternion { euler = new(x, y, z) };
}

public static class Mathf
{
    public static float Max(float a, float b) => Math.Max(a, b);
}

public static class Random
{
    static System.Random random = new();
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public class WaitForSeconds(float seconds)
{
    internal float seconds = seconds;
}

public static class Time
{
    public static float deltaTime;
}

public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }

public static class Input
{
    public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    /// <summary>
    /// Here Quit stops Program's loop by clearing running; in Unity a built player quits and the
    /// editor ignores the call.
    /// </summary>
    public static void Quit() => Engine.running = false;
}

public class Collision { }

public class Material { }

public class BoxCollider : Component
{
    public Vector3 size = new(1, 1, 1);
}

public class AudioClip : Object
{
    public float length;
    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
        new AudioClip { name = name, length = (float)lengthSamples / frequency };
}

public class AudioSource : Component
{
    public AudioClip clip;
    public bool loop;
    /// <summary>
    /// In this stub isPlaying stays true after the clip's length has passed, unlike Unity, where it
    /// turns false when a clip that does not loop ends.
    /// </summary>
    public bool isPlaying;

    public void Play()
    {
        isPlaying = true;
        Console.WriteLine($"Playing {clip.name}{(loop ? ", looping" : "")}");
    }
}
