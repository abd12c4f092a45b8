// Stand-in for Unity's components, written for this project: values only; no physics, no drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum ForceMode2D { Impulse }

public class Rigidbody2D : Component {
    public Vector2 velocity;
    public float gravityScale = 1;
    public Vector2 position => transform.position;

    /// <summary>An impulse, with a mass of 1.</summary>
    public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
}

public class SpringJoint2D : Component {
    public Rigidbody2D connectedBody;
    public float breakForce = float.PositiveInfinity;
    /// <summary>Set by the host.</summary>
    public Vector2 reactionForce;
}

public class ConstantForce2D : Component {
    public Vector2 force;
}

public class Collider2D : Component { }

public class Collision2D {
    public GameObject gameObject;
    public Vector2 relativeVelocity;
}

public class Camera : Behaviour {
    public float orthographicSize = 5;
    /// <summary>
    /// A fixed 16:9 here; Unity derives aspect from the screen or render target.
    /// </summary>
    public float aspect = 16f / 9;
}

public class Material {
    public Color color = new(1, 1, 1);
}

public class Renderer : Component {
    public bool enabled = true;
    public Material material = new();
}

public class LineRenderer : Renderer {
    Vector3[] positions = new Vector3[0];
    public Color startColor, endColor;

    public int numPositions {
        get => positions.Length;
        set => Array.Resize(ref positions, value);
    }

    public void SetPosition(int index, Vector3 position) => positions[index] = position;
    public Vector3 GetPosition(int index) => positions[index];
}

public static class Gizmos {
    public static Color color;
    /// <summary>
    /// Empty bodies: nothing is drawn, unlike Unity, which draws these in the Scene view.
    /// </summary>
    public static void DrawRay(Vector3 from, Vector3 direction) { }
    public static void DrawLine(Vector3 from, Vector3 to) { }
}

public class Animator : Component {
    readonly Dictionary<int, object> parameters = new();

    public static int StringToHash(string name) => name.GetHashCode();
    public void SetFloat(int id, float value) => parameters[id] = value;
    public void SetBool(int id, bool value) => parameters[id] = value;
    public float GetFloat(string name) => (float)parameters.GetValueOrDefault(StringToHash(name), 0f);
    public bool GetBool(string name) => (bool)parameters.GetValueOrDefault(StringToHash(name), false);
}

public class AudioClip : Object { }

public class AudioSource : Component {
    AudioClip m_Clip;
    public float time;
    public bool isPlaying { get; private set; }

    public AudioClip clip {
        get => m_Clip;
        set {
            if (m_Clip != value)
                (m_Clip, isPlaying, time) = (value, false, 0);
        }
    }

    /// <summary>
    /// Only sets the flag; time never advances while playing, unlike Unity's AudioSource.
    /// </summary>
    public void Play() => isPlaying = true;
}
