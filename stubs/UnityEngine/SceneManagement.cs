// Stand-in for the Unity engine's scene manager: a load is done by the host's scene builder at the end of the frame.
namespace UnityEngine.SceneManagement;

public struct Scene
{
	public string name { get; internal set; }
	public int buildIndex => EngineHost.Scenes.IndexOf(name);
}

public static class SceneManager
{
	public static Scene GetActiveScene() => new Scene { name = EngineHost.scene };
	public static void LoadScene(string sceneName) => EngineHost.pending = sceneName;
	public static void LoadScene(int sceneBuildIndex) => EngineHost.pending = EngineHost.Scenes[sceneBuildIndex];
}
