/*
 * Loads scenes for the whole game from one persistent object, stopping the current music and
 * running the interface fade before the actual load. Delayed loads store the scene name and reach
 * LoadScene through a named Invoke.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    #region Singleton
    private static SceneController _instance;

    public static SceneController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SceneController>();
            }
            return _instance;
        }
    }

    #endregion

    private string _sceneToLoad;

    public string CurrentScene
    {
        get;
        set;
    }

	void Awake()
	{
        DontDestroyOnLoad(gameObject);
	}

	void Start()
    {
       
	}

    void Update()
    {

    }

    public void LoadScene(string sceneName)
    {
        // Set before the fade starts, so it already names the target scene during the fade.
        CurrentScene = sceneName;

        AudioController.Instance.StopCurrentMusic();

        BaseInterface.Instance.SceneFadeIn(() =>
        {            
            // Scene music starts in the fade callback, right before the load.
            AudioController.Instance.PlaySceneMusic();
            SceneManager.LoadScene(sceneName);
        });
    }

    public void LoadSceneWithDelay(string sceneName, float delay)
    {
        _sceneToLoad = sceneName;
        // The name is read only when the delayed call runs, so a second call before then replaces
        // the scene.
        Invoke("LoadSceneWithDelay", delay);
    }

    public void ReloadScene()
    {
        // Reloads by the active scene's name through the normal fade and music path.
        _sceneToLoad = SceneManager.GetActiveScene().name;
        LoadScene(_sceneToLoad);
    }

    void LoadSceneWithDelay()
    {
        LoadScene(_sceneToLoad);
    }
}
