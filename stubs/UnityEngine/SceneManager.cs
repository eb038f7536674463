// Stand-in for UnityEngine.SceneManagement: loading a scene by name goes through Application's level loading.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (mode == LoadSceneMode.Additive)
			{
				Application.LoadLevelAdditive(sceneName);
			}
			else
			{
				Application.LoadLevel(sceneName);
			}
		}
	}
}
