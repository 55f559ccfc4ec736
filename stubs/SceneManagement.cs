// A stand-in for Unity's scene loading, of the scenes that the start registers with Engine.
namespace UnityEngine.SceneManagement;

public record struct Scene(string name);

public static class SceneManager
{
    public static Scene GetActiveScene() => new(Engine.scene);

    // A name the start never registered fails, as one missing from the build settings does.
    public static void LoadScene(string sceneName)
    {
        var build = Engine.scenes[sceneName];
        System.Array.ForEach(Engine.objects.ToArray(), o => o.Kill());
        Engine.scene = sceneName;
        build();
    }
}
