/*
 * Persistent scene singleton whose LoadScene overloads pass a build index or a scene name straight
 * to Unity's scene loader.
 */
using UnityEngine;

public class SceneManager : MonoSingleton<SceneManager>
{
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void LoadScene(int buildIndex) => UnityEngine.SceneManagement.SceneManager.LoadScene(buildIndex);

    public void LoadScene(string sceneName) => UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
}
