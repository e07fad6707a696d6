/// <summary>
/// Hands a scene name to Unity's own SceneManager.LoadSceneAsync, discarding the returned
/// operation.
/// </summary>
public class SceneManager : Util.Singleton<SceneManager> {
    public void LoadSceneAsync(string name) {
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
    }
}
