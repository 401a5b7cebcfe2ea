/*
 * A singleton that holds the kit components and the app definition, tracks the game state, and
 * switches scenes behind the curtain. LoadScene shows the curtain. When that finishes, a coroutine
 * unloads the last scene in the loaded list and starts loading the requested scene additively with
 * activation held. It then hands the loader to the curtain's Hide, which releases activation.
 * Awake and Start turn off the kits' debug flags unless allowDebug is set.
 */
using UnityEngine;
using ZenraNia;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager>
{
    public bool allowDebug = false;

    [Space(4)]
    [Header(" --- ZenraNia --- ")]
    public SoundKit soundKit;
    public AnalyticsKit analyticsKit;
    public LanguageKit languageKit;
    public StoreKit storeKit;
    public AdBundleLoader adBundleLoader;

    [Space(20)]
    [Header(" --- App Definition --- ")]
    public AppDefinition appDefinition;

    [Space(20)]
    [Header(" --- User Interface References --- ")]
    public GameObject userInterface;
    public GameObject calviLioIntro;

    [Space(20)]
    [Header(" --- First Scene to Load --- ")]
    public string firstSceneName = string.Empty;

    public System.Action gameStateChanged;
    public GameState gameState { get; private set; }

    string newSceneName = string.Empty;
    AsyncOperation sceneLoader;

    // To Use in Unity Events for Buttons
    public void LoadScene (string sceneName)
    {
        // The scene name is stored after Show starts; this works because AfterCurtainShow only
        // runs once the curtain's 0.7 s show has completed.
        UIController.instance.curtain.Show(AfterCurtainShow);
        newSceneName = sceneName;
    }

    public void SetGameState(GameState newState)
    {
        gameState = newState;

        // Listeners are called after the state is stored, so they read the new value.
        if (gameStateChanged != null)
            gameStateChanged();

        if (allowDebug)
            Debug.Log("<color=green>Game State Changed : " + newState.ToString() + "</color>");
    }

    void AfterCurtainShow()
    {
        // An empty name means no load is pending, so a curtain shown for another reason does
        // nothing here.
        if (newSceneName != string.Empty)
        {
            StartCoroutine(LoadNewScene());
        }
    }

    IEnumerator LoadNewScene()
    {
        // Unloads the scene at the highest index of the loaded list by its build index, and waits
        // for that to finish before the next load starts.
        yield return SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(SceneManager.sceneCount - 1).buildIndex);
        sceneLoader = SceneManager.LoadSceneAsync(newSceneName,LoadSceneMode.Additive);
        // Holding activation keeps the new scene from appearing until Hide sets
        // allowSceneActivation.
        sceneLoader.allowSceneActivation = false;
        UIController.instance.curtain.Hide(sceneLoader);
        // The pending name is cleared so that a later curtain show does not reload the same scene.
        newSceneName = string.Empty;
        yield return sceneLoader;
    }

    void Awake ()
    {
        // Both UI objects are switched on in Awake, before any Start runs.
        userInterface.SetActive(true);
        calviLioIntro.SetActive(true);

        if (!allowDebug)
        {
            soundKit.debugSoundKit = false;
            languageKit.debugLanguageKit = false;
            storeKit.debugStoreKit = false;
            adBundleLoader.debugAdBundleLoader = false;
        }
    }

    void Start ()
    {
        if (!allowDebug)
        {
            UIController.instance.debugUIController = false;
        }
    }
}
