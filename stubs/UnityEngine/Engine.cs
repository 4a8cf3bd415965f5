// Stand-in for the Unity engine: its own part, the frame step and the contacts that its physics
// would report (typed by the start, as nothing is simulated but velocity and gravity).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    public const float frameTime = 0.02f;

    // The live objects, children included, in the order they came.
    public static readonly List<GameObject> objects = new();
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new();
    static readonly List<(GameObject a, GameObject b)> touching = new();

    public static int frame;
    // Set by the start: builds the objects of the scene just loaded.
    public static System.Action<string> build;
    public static bool quit;

    // Takes a built object and its children out of the scene, to serve as a prefab.
    public static void Prefab(GameObject original) => original.Tree().ForEach(o => objects.Remove(o));

    // Awake, then Start, once for each behaviour that has not had them.
    static void Prepare()
    {
        var behaviours = Behaviours();
        foreach (var b in behaviours.Where(b => !b.awoken && !b.destroyed))
        {
            b.awoken = true;
            Call(b, "Awake", null);
        }
        foreach (var b in behaviours.Where(b => !b.started && b.enabled && !b.destroyed))
        {
            b.started = true;
            Call(b, "Start", null);
        }
    }

    public static void Step()
    {
        Prepare();
        frame++;
        if (Time.timeScale != 0)
        {
            Broadcast("FixedUpdate");
            float dt = frameTime * Time.timeScale;
            foreach (var o in objects.ToList())
            {
                var body = o.GetComponent<Rigidbody2D>();
                if (body == null)
                {
                    continue;
                }
                Vector2 velocity = body.velocity;
                if (!Supported(o))
                {
                    velocity.y -= 9.81f * dt;
                }
                else if (velocity.y < 0)
                {
                    velocity.y = 0;
                }
                body.velocity = velocity;
                o.transform.position += (Vector3)velocity * dt;
            }
        }
        Broadcast("Update");
        coroutines.RemoveAll(c => c.owner == null);
        foreach (var c in coroutines.ToList())
        {
            bool waiting = c.routine.Current is WaitForSecondsRealtime wait && wait.endFrame > frame;
            if (!waiting && !c.routine.MoveNext())
            {
                coroutines.Remove(c);
            }
        }
        Broadcast("LateUpdate");
    }

    public static void Land(GameObject a, GameObject b) => Contact(a, b, "OnCollisionEnter2D", true);
    public static void Leave(GameObject a, GameObject b) => Contact(a, b, "OnCollisionExit2D", false);
    // a enters or leaves b's trigger.
    public static void Enter(GameObject a, GameObject b) => Contact(a, b, "OnTriggerEnter2D", null);
    public static void Exit(GameObject a, GameObject b) => Contact(a, b, "OnTriggerExit2D", null);

    // touch: true when they start touching, false when they part, null for a trigger.
    static void Contact(GameObject a, GameObject b, string message, bool? touch)
    {
        Prepare();
        if (!Solid(a) || !Solid(b))
        {
            return;
        }
        if (touch == true)
        {
            touching.Add((a, b));
        }
        else if (touch == false)
        {
            touching.RemoveAll(t => (t.a == a && t.b == b) || (t.a == b && t.b == a));
        }
        a.SendMessage(message, touch == null ? b.GetComponent<Collider2D>() : new Collision2D { gameObject = b });
        b.SendMessage(message, touch == null ? a.GetComponent<Collider2D>() : new Collision2D { gameObject = a });
    }

    static bool Solid(GameObject o) => o != null && o.GetComponent<Collider2D>() is Collider2D c && c.enabled;
    static bool Supported(GameObject body) => touching.Any(t => (t.a == body && Solid(t.b)) || (t.b == body && Solid(t.a)));

    static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

    static void Broadcast(string method)
    {
        foreach (var b in Behaviours())
        {
            if (b.started && b.enabled && !b.destroyed)
            {
                Call(b, method, null);
            }
        }
    }

    // Calls the named method, public or not, if the component has one; false when it has none.
    internal static bool Call(Component c, string method, object value)
    {
        var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (m == null)
        {
            return false;
        }
        try
        {
            m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
        }
        catch (System.Exception e)
        {
            // As Unity does, a script's exception is logged and the frame goes on.
            e = e.InnerException ?? e;
            Debug.Log(e.GetType().Name + ": " + e.Message);
        }
        return true;
    }
}
