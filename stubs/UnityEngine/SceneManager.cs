// Stand-in for the Unity engine: scene loading; the start builds each scene when it is loaded.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode
{
    Single,
    Additive
}

// Every loaded scene goes in a teardown.
public struct Scene
{
    public bool isLoaded => !SceneManager.tearingDown;
}

public static class SceneManager
{
    // The loaded scenes, the active one first.
    public static readonly List<string> loaded = new();
    internal static bool tearingDown;

    public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
    {
        if (Engine.quit)
        {
            return;
        }
        if (mode == LoadSceneMode.Single)
        {
            Clear();
            loaded.Clear();
        }
        loaded.Add(sceneName);
        Engine.build(sceneName);
    }

    public static void UnloadSceneAsync(string sceneName) => loaded.Remove(sceneName);

    internal static void Clear()
    {
        tearingDown = true;
        Engine.objects.ToList().ForEach(Object.Destroy);
        tearingDown = false;
    }
}
