// Stand-in for the Unity engine: the math types, components and services that the scripts call.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public override string ToString() => ((Vector3)this).ToString();
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z = 0)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0);
    public float this[int index] => index == 0 ? x : index == 1 ? y : z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    // The game is 2D, so z is left out.
    public override string ToString() => System.FormattableString.Invariant($"({x:F2}, {y:F2})");
}

public struct Quaternion
{
    public static Quaternion identity => new();
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

public class Collider2D : Behaviour
{
}

public class Collision2D
{
    public GameObject gameObject;
}

public class Animator : Behaviour
{
    public Dictionary<string, bool> bools = new();
    // The state last played.
    public string state;

    public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    public void SetBool(string name, bool value) => bools[name] = value;
    public void Play(string stateName) => state = stateName;
}

public class Camera : Behaviour
{
    public float orthographicSize;
    public float aspect => (float)Screen.width / Screen.height;
    public static Camera main => Engine.objects.FirstOrDefault(o => o.CompareTag("MainCamera"))?.GetComponent<Camera>();
}

public static class Screen
{
    /// <summary>
    /// The screen is fixed at 1920 by 1080 here, unlike Unity, which reports the window's actual
    /// size.
    /// </summary>
    public static int width => 1920;
    public static int height => 1080;
}

// What the start sets from typed commands.
public static class Input
{
    public static HashSet<string> buttons = new();
    public static Dictionary<string, float> axes = new();
    public static HashSet<int> mouseButtons = new();
    public static Vector3 mousePosition;

    public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    public static bool GetMouseButton(int button) => mouseButtons.Contains(button);
}

public static class Time
{
    public static float timeScale = 1;
}

public static class Application
{
    /// <summary>
    /// A settable field here, which the tests point at a temporary folder; in Unity
    /// persistentDataPath is a read-only property.
    /// </summary>
    public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(
        System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "IslandRunner")).FullName;

    // Tears the scene down, so OnDestroy still runs, then ends the start.
    public static void Quit()
    {
        SceneManager.Clear();
        Engine.quit = true;
    }
}

public static class Debug
{
    public static void Log(object message) => System.Console.WriteLine(message);
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    // Both ends included.
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * random.Next(0x1000001) / 0x1000000;
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public class WaitForSecondsRealtime
{
    internal readonly int endFrame;

    public WaitForSecondsRealtime(float time)
    {
        // The wait ends after a count of Engine.frameTime steps, not on a clock as in Unity,
        // though like Unity's it ignores timeScale.
        endFrame = Engine.frame + (int)System.Math.Round(time / Engine.frameTime);
    }
}
