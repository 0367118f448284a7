using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes of the game go through here, so they are made one way: by scene name, replacing the
/// current scene (objects kept with DontDestroyOnLoad survive).
/// </summary>
public static class TeldatiaSceneManager
{
    public static void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>Loads the scene in the background; the returned operation reports when it is done.</summary>
    public static AsyncOperation LoadSceneAsync(string sceneName)
    {
        return SceneManager.LoadSceneAsync(sceneName);
    }
}
