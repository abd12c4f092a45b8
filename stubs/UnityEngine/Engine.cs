// Stand-in for Unity's engine API, written for this project: objects, components, their lifecycle,
// and the host hooks (Host, Input.held, PlayerPrefs.SetInt).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine;

public class Object {
    public string name;
    internal bool destroyed;

    static bool Gone(Object o) => o is null || o.destroyed;
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Gone(a) && Gone(b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Gone(o);

    public static void Destroy(Object obj, float t = 0) {
        if (t > 0) {
            Host.Later(t, () => Destroy(obj));
            return;
        }
        // Marks the object, and a GameObject's components, destroyed at once, where Unity waits
        // until after the current Update loop.
        obj.destroyed = true;
        (obj as GameObject)?.components.ForEach(c => c.destroyed = true);
    }

    /// <summary>Copies public fields; references to the original's own components point at the clone's.</summary>
    public static GameObject Instantiate(GameObject original) {
        // The clone starts active and its components get no Awake or OnEnable, whereas Unity's
        // copy keeps the original's active state and an active copy runs those callbacks.
        var clone = new GameObject(original.name + "(Clone)");
        var map = original.components.Where(c => !c.destroyed)
            .ToDictionary(c => (object)c, c => c is Transform ? clone.transform : clone.Add(c.GetType()));
        object Map(object value) {
            if (value is Array array) {
                array = (Array)array.Clone();
                for (var i = 0; i < array.Length; i++)
                    array.SetValue(Map(array.GetValue(i)), i);
                return array;
            }
            return value switch {
                UnityEvent => new UnityEvent(),
                Material m => new Material { color = m.color },
                _ => value != null && map.TryGetValue(value, out var mapped) ? mapped : value
            };
        }
        foreach (var (c, copy) in map)
            foreach (var field in c.GetType().GetFields())
                field.SetValue(copy, Map(field.GetValue(c)));
        return clone;
    }

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
        var clone = Instantiate(original);
        // The rotation argument is ignored.
        clone.transform.position = position;
        return clone;
    }

    /// <summary>
    /// Filters on activeSelf, where Unity checks whether the object is active in its hierarchy.
    /// </summary>
    public static T[] FindObjectsOfType<T>() where T : Component =>
        Host.components.OfType<T>().Where(c => !c.destroyed && c.gameObject.activeSelf).ToArray();
}

public class GameObject : Object {
    internal readonly List<Component> components = new();
    public readonly Transform transform;
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name) {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T && !c.destroyed);

    public T AddComponent<T>() where T : Component {
        var c = Add(typeof(T));
        // Only OnEnable is called; Unity calls Awake before it.
        if (activeSelf)
            Host.Call(c, "OnEnable");
        return (T)c;
    }

    /// <summary>Public UnityEvent and List fields start empty.</summary>
    internal Component Add(Type type) {
        var c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        foreach (var field in type.GetFields())
            if (field.GetValue(c) is null && (field.FieldType == typeof(UnityEvent) || field.FieldType.IsGenericType))
                field.SetValue(c, Activator.CreateInstance(field.FieldType));
        components.Add(c);
        Host.components.Add(c);
        return c;
    }

    public void SetActive(bool value) {
        if (activeSelf == value)
            return;
        activeSelf = value;
        foreach (var b in components.OfType<Behaviour>().Where(b => b.enabled).ToList())
            Host.Call(b, value ? "OnEnable" : "OnDisable");
    }

    public void SendMessage(string methodName, object value) {
        foreach (var m in components.OfType<MonoBehaviour>().Where(m => !m.destroyed).ToList())
            Host.Call(m, methodName, value);
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Behaviour : Component {
    bool m_Enabled = true;

    public bool enabled {
        get => m_Enabled;
        set {
            if (m_Enabled == value)
                return;
            m_Enabled = value;
            if (gameObject.activeSelf)
                Host.Call(this, value ? "OnEnable" : "OnDisable");
        }
    }
}

public class MonoBehaviour : Behaviour {
    internal bool started;

    public static void print(object message) => Debug.Log(message);

    public void Invoke(string methodName, float time) =>
        Host.Later(time, () => { if (!destroyed) Host.Call(this, methodName); });
}

public class Transform : Component {
    public Transform parent;
    public Vector3 localPosition;
    public Vector3 localScale = new(1, 1, 1);

    public Vector3 position {
        // Parent rotation and scale are ignored: the world position is just the sum of local
        // positions up the chain, unlike Unity.
        get => parent ? parent.position + localPosition : localPosition;
        set => localPosition = parent ? value - parent.position : value;
    }
}

/// <summary>Host hooks, not Unity's API.</summary>
public static class Host {
    internal static readonly List<Component> components = new();
    static readonly List<(double due, Action action)> timers = new();
    static double time;

    /// <summary>Steps of 0.02 s: what is due, then Start, FixedUpdate and Update, in order added.</summary>
    public static void Run(float seconds) {
        Application.isPlaying = true;
        for (var steps = Math.Round(seconds / 0.02); steps > 0; steps--) {
            var due = timers.FindAll(t => t.due <= time + 1e-4);
            timers.RemoveAll(due.Contains);
            due.ForEach(t => t.action());
            var live = components.OfType<MonoBehaviour>().ToList();
            foreach (var m in live.Where(m => Live(m) && !m.started)) {
                m.started = true;
                if (Call(m, "Start") is IEnumerator routine)
                    Resume(m, routine);
            }
            foreach (var method in new[] { "FixedUpdate", "Update" })
                foreach (var m in live.Where(m => Live(m) && m.started))
                    Call(m, method);
            time += 0.02;
        }
    }

    public static void Reset() {
        components.Clear();
        timers.Clear();
        time = 0;
        Application.isPlaying = false;
        Input.held.Clear();
        PlayerPrefs.values.Clear();
    }

    static bool Live(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.activeSelf;

    static void Resume(MonoBehaviour owner, IEnumerator routine) {
        if (!owner.destroyed && routine.MoveNext())
            Later((routine.Current as WaitForSeconds)?.seconds ?? 0, () => Resume(owner, routine));
    }

    internal static void Later(float delay, Action action) => timers.Add((time + delay, action));

    internal static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
}

public static class Application {
    public static bool isPlaying { get; internal set; }
}

public static class Input {
    public static readonly HashSet<KeyCode> held = new();
    public static bool GetKey(KeyCode key) => held.Contains(key);
}

public static class PlayerPrefs {
    /// <summary>
    /// Held in memory only, so values last until Host.Reset; Unity saves PlayerPrefs to disk.
    /// </summary>
    internal static readonly Dictionary<string, int> values = new();
    public static int GetInt(string key, int defaultValue) => values.GetValueOrDefault(key, defaultValue);
    public static void SetInt(string key, int value) => values[key] = value;
}

public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
}

public class WaitForSeconds(float seconds) {
    internal readonly float seconds = seconds;
}

public class ContextMenu(string itemName) : Attribute;

public class HideInInspector : Attribute;

public class RequireComponent(Type requiredComponent) : Attribute;
