/*
 * Keeps one persistent instance that loads, unloads and restarts scenes through SceneManager and
 * reports when asynchronous work finishes. Asynchronous requests run as coroutines on this object,
 * so it has to survive scene changes. Each completion event carries the scene name that was
 * requested. Null or empty names are ignored before any work starts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    #region singleton
    public static LoadScene instance;
    /// <summary>
    /// The first instance is kept across scene loads. Later copies destroy their GameObject, and
    /// Awake returns early.
    /// </summary>
    bool checkSingleton()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            return true;
        }
        else if (instance == this)
        {
            return true;
        }
        Destroy(gameObject);
        return false;
    }
    void Awake()
    {
        if (checkSingleton() == false)
        {
            return;
        }
    }
    #endregion

    public EventSenderT<string> eventLoadAsyncSceneDone = new EventSenderT<string>();
    public EventSenderT<string> eventUnloadAsyncSceneDone = new EventSenderT<string>();

    public void loadScene(string i_strScene)
    {
        if (string.IsNullOrEmpty(i_strScene))
        {
            return;
        }
        SceneManager.LoadScene(i_strScene);
    }

    public void loadSceneAsync(string i_strScene)
    {
        if (string.IsNullOrEmpty(i_strScene))
        {
            return;
        }
        StartCoroutine(loadAsyncScene(i_strScene, LoadSceneMode.Single));
    }

    public void loadSceneAsyncAdditive(string i_strScene)
    {
        if (string.IsNullOrEmpty(i_strScene))
        {
            return;
        }
        StartCoroutine(loadAsyncScene(i_strScene, LoadSceneMode.Additive));
    }

    /// <summary>
    /// A scene that is already loaded is not loaded again, but the done event is still sent right
    /// away, so listeners get one event per request either way.
    /// </summary>
    IEnumerator loadAsyncScene(string i_strScene, LoadSceneMode loadSceneMode)
    {
        bool l_bLoaded = SceneManager.GetSceneByName(i_strScene).isLoaded;
        if (l_bLoaded)
        {
        }
        else
        {
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(i_strScene, loadSceneMode);
            // Waits one frame at a time until the operation finishes, then sends the event once.
            while (!asyncLoad.isDone)
            {
                yield return null;
            }
        }
        eventLoadAsyncSceneDone.DoSomething(i_strScene);
    }

    public void unloadSceneAsync(string i_strScene)
    {
        if (string.IsNullOrEmpty(i_strScene))
        {
            return;
        }
        StartCoroutine(unloadAsyncScene(i_strScene));
    }

    IEnumerator unloadAsyncScene(string i_strScene)
    {
        AsyncOperation asyncUnlooad = SceneManager.UnloadSceneAsync(i_strScene);
        while (!asyncUnlooad.isDone)
        {
            yield return null;
        }
        eventUnloadAsyncSceneDone.DoSomething(i_strScene);
    }

    /// <summary>
    /// Reloads the active scene by name in single mode, so any additively loaded scenes are
    /// dropped.
    /// </summary>
    public void restartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void quitGame()
    {
        Application.Quit();
    }
}
