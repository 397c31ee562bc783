using System.Reflection;
using UnityEngine.SceneManagement;

/// <summary>
/// The scene builders, spread over the Scenes*.cs files: each static BuildX method builds scene X.
/// </summary>
public static partial class Scenes
{
    public static void RegisterAll()
    {
        foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            if (m.Name.StartsWith("Build") && m.GetParameters().Length == 0)
                SceneManager.Register(m.Name.Substring(5), () => m.Invoke(null, null));
    }
}
