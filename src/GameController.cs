/*
 * Turns Unity's application and scene callbacks into static events other code can subscribe to,
 * and holds helpers for scene navigation and language switching. The first instance to wake
 * becomes inst, caps the frame rate at 60 and forwards SceneManager events. Focus, pause, quit and
 * Escape presses are relayed from its MonoBehaviour messages. Scene changes go through
 * UILoadingPanel, and timeNow is read from TimeAntiCheat.Instance.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class GameController : MonoBehaviour {

    public static GameController inst { get; private set; }
    /// <summary>
    /// Gates every diagnostic log in this class; each log call checks it first.
    /// </summary>
    public static bool CanLog {
        get {
            return false;
        }
    }

    static System.Action cg;
    public static System.DateTime timeNow
    {
        get {
            return TimeAntiCheat.Instance.Now();
        }
    }

    #region CALLBACKS
    /// <summary>
    /// Each event starts with an empty lambda that no code can unsubscribe by reference. Because
    /// the delegate is never null, raising it needs no null check even with no subscribers.
    /// </summary>
    public static event UnityAction OnKeyBackEvent = new UnityAction(()=>
    {
    });
    public static event UnityAction<bool> OnApplicationFocusEvent = new UnityAction<bool>((bool a) =>
    {
    });
    public static event UnityAction<bool> OnApplicationPauseEvent = new UnityAction<bool>((bool a) =>
    {
    });
    public static event UnityAction OnApplicationQuitEvent = new UnityAction(() =>
    {
    });
    public static event UnityAction OnSceneLoadedEvent = new UnityAction(() =>
    {
    });
    public static event UnityAction OnSceneUnloadedEvent = new UnityAction(() =>
    {
    });
    public static event UnityAction OnActiveSceneChangedEvent = new UnityAction(() =>
    {
    });
    #endregion

    void Awake() {
        // Only the first instance subscribes to SceneManager, so each scene event is raised once;
        // a later copy is removed so its focus, pause, quit and back-key callbacks never run.
        if (inst != null) { Destroy(this); return; }
        inst = GetComponent<GameController>();
        Application.targetFrameRate = 60;

        // регистрируем функции на изменение/загрузку scene-ы, для того чтобы 
        // запомнить момент, когда сделать вызовы - в смысле ждать и вызывать

        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnloaded;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
    }

    #region SCENE_CALLBACKS
    void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode) {
        if (CanLog) Debug.LogFormat("[GameController] - OnSceneLoaded( {0}, {1} )", scene.name, loadSceneMode.ToString());

        OnSceneLoadedEvent();
    }
    void OnSceneUnloaded(Scene scene) {
        if (CanLog) Debug.LogFormat("[GameController] - OnSceneUnloaded( {0} )", scene.name);

        OnSceneUnloadedEvent();
    }
    void OnActiveSceneChanged(Scene oldScene, Scene newScene) {
        if (CanLog) Debug.LogFormat("[GameController] - OnActiveSceneChanged( {0}, {1} )", oldScene.name, newScene.name);

        OnActiveSceneChangedEvent();
    }
    #endregion

    void OnApplicationFocus(bool focus) {
        if (CanLog) Debug.LogFormat("[GameController] - OnApplicationFocus( {0} )", focus);

        OnApplicationFocusEvent(focus);
    }
    void OnApplicationPause(bool pause) {
        if (CanLog) Debug.LogFormat("[GameController] - OnApplicationPause( {0} )", pause);

        OnApplicationPauseEvent(pause);
    }

    void OnApplicationQuit() {
        if (CanLog) Debug.LogFormat("[GameController] - OnApplicationQuit()");

        OnApplicationQuitEvent();
    }

    void Update () {
        // In Unity, KeyCode.Escape also reports the Android back button.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            OnKeyBack();
        }
	}

    void OnKeyBack()
    {
        if (CanLog) Debug.LogFormat("[GameController] - OnKeyBack()");

        // Only the Map scene acts. When no panel has focus and an ExitConfirmPanel exists, it
        // shows the confirmation and returns, so OnKeyBackEvent is not raised. In every other
        // case, including Map with a focused panel, control falls through to the event.
        switch (currentSceneName) {
            case "Editor":
                break;
            case "Game":
                break;
            case "Map": {
                    if (!PanelManager.haveFocus) {
                        UIConfirmPanel confirmPanel = PanelManager.GetPanel("ExitConfirmPanel") as UIConfirmPanel;
                        if (confirmPanel) {
                            // Quit is handed over as the action, so the app closes only if the
                            // panel invokes it.
                            confirmPanel.ShowConfirm(Quit);
                            return;
                        }
                    }
                }
                break;
            case "MainMenu":
                break;
        }

        OnKeyBackEvent();
    }

    public static void ChangeLanguage()
    {
        List<string> languages = LocalizationManager.GetAllLanguages();
        // The index moves to the next language and wraps to 0 past the end; for example, with
        // three languages and the current one at index 2, the result is index 0. If
        // CurrentLanguage is not in the list, IndexOf gives -1, which also steps to 0.
        int curlang = languages.IndexOf(LocalizationManager.CurrentLanguage);
        curlang++;
        if (curlang >= languages.Count)
            curlang = 0;
        string newLang = languages[curlang];
        // Only the saved setting is assigned here; this method does not set
        // LocalizationManager.CurrentLanguage itself.
        GameSave.inst.currentLanguage = newLang;
    }

    public static Assets assets {
        // Looks up the Assets component on every access, so inst must already be set by Awake.
        get { return GameController.inst.GetComponent<Assets>(); }
    }

    public static void GotoGame()
    {
        UILoadingPanel.inst.Load("Game");
    }

    public static void GotoMap(){
        UILoadingPanel.inst.Load("Map");
    }

	public static void GotoStartComics() {
		UILoadingPanel.inst.Load("ComicsStart");
        // The flag is cleared as soon as the load starts, whereas GotoEndComics changes no saved
        // state.
        GameSave.inst.canShowStartComics = false;
    }

	public static void GotoEndComics() {
		UILoadingPanel.inst.Load("ComicsEnd");
	}

    public static string currentSceneName {
        // The Is checks compare this name as a plain string, so they must match the scene names
        // exactly.
        get { return SceneManager.GetActiveScene().name; }
    }

    public static bool IsMapScene {
        get {
            return currentSceneName == "Map";
        }
    }

    public static bool IsGameScene {
        get {
            return currentSceneName == "Game";
        }
    }

    public static bool IsPreloaderScene {
        get {
            return currentSceneName == "Preloader";
        }
    }

    public static void Quit() {
        // Application.Quit has no effect in the Unity editor, only in a player build.
        Application.Quit();
    }
}
