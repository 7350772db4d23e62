using UnityEngine.SceneManagement;

namespace BI.Scenes
{
    /// <summary>
    /// Loads scenes by name through SceneManager.
    /// </summary>
    public static class SceneController
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            SceneManager.LoadScene(sceneName, mode);
        }
    }
}
