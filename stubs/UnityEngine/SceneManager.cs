// Stand-in for the Unity engine: scene loading; the start builds each scene when it is loaded.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode
{
    Single,
    Additive
}

public static class SceneManager
{
    // The loaded scenes, the active one first.
    public static readonly List<string> loaded = new();
    static bool tearingDown;

    public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
    {
        // An OnDestroy that asks for a load while the scene is torn down joins the load under way.
        if (tearingDown || Engine.quit)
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
