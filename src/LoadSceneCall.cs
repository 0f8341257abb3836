/*
 * Forwards each call to LoadScene.instance, giving objects in any scene a component whose methods
 * reach the persistent loader. Every call needs a LoadScene to have run Awake first, because
 * instance is read at call time.
 */
using UnityEngine;

public class LoadSceneCall : MonoBehaviour
{
    public void loadScene(string i_strScene)
    {
        LoadScene.instance.loadScene(i_strScene);
    }
    public void loadSceneAsync(string i_strScene)
    {
        LoadScene.instance.loadSceneAsync(i_strScene);
    }
    public void loadSceneAsyncAdditive(string i_strScene)
    {
        LoadScene.instance.loadSceneAsyncAdditive(i_strScene);
    }

    public void unloadSceneAsync(string i_strScene)
    {
        LoadScene.instance.unloadSceneAsync(i_strScene);
    }

    public void restartScene()
    {
        LoadScene.instance.restartScene();
    }

    public void quitGame()
    {
        LoadScene.instance.quitGame();
    }
}
