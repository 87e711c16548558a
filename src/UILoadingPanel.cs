/*
 * Runs a scene change behind a sliding loading panel. Load resets the game clock and the bar, then
 * slides the panel pieces in. When that slide chain ends, the coroutine starts an async load and
 * holds back its activation for waitTime seconds. During the load, LateUpdate fills the bar from
 * elapsed time and from the load's own progress. After the new scene is active, the panel slides
 * out. inst holds the first instance that woke; later instances are not registered and keep their
 * panel as it was.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Fx;

public class UILoadingPanel : MonoBehaviour
{
    /// <summary>
    /// Length of each slide step; the coroutine also passes it as the slide-out duration.
    /// </summary>
    private const float fxTime = 0.2f;

	public static UILoadingPanel inst { get; private set; }

    [SerializeField] private GameObject panel;
    [SerializeField] private Slider progressBar;
    /// <summary>
    /// Minimum seconds the panel stays up before the scene may activate; the time-based part of the
    /// bar fills over this span.
    /// </summary>
    [SerializeField] private float waitTime = 2f;

    private AsyncOperation _asyncOperation;
    private string _loadSceneName;
    private float _timeStartLoad;

    public UnityEvent OnStartLoadScene;

    /// <summary>
    /// This is scaled game time, so it only tracks real time because Load forces timeScale to 1.
    /// </summary>
    public static float RealTime { get{ return Time.time; } }
    
    private void Awake()
    {
        // A duplicate returns before it hides its own panel.
        if (inst != null)
        {
            return;
        }
        inst = this;

        panel.SetActive(false);
    }

    public void Load(string sceneName)
    {
        // A paused game (timeScale 0) would freeze both RealTime and the scaled WaitForSeconds in
        // the coroutine, so the clock is restored first.
        Time.timeScale = 1f;
        ProcessDelay.Clear();
        
        _loadSceneName = sceneName;
        // The bar starts empty before the panel slides in.
        RefreshProgress(0f);

        // show complete panel
        ShowLoadFx(OnShowCompletePanel);
    }

    private void OnShowCompletePanel()
    {
        // Base time for the time-driven part of the bar in LateUpdate.
        _timeStartLoad = RealTime;
        OnStartLoadScene.Invoke();

        StartCoroutine(_LoadSceneProcess());
    }

    private System.Collections.IEnumerator _LoadSceneProcess()
    {
        // The null checks cover a request that could not start; in that case the code waits out
        // waitTime and then falls back to a blocking LoadScene.
        _asyncOperation = SceneManager.LoadSceneAsync(_loadSceneName);
        
        if (_asyncOperation != null)
        {
            // With activation off, Unity holds the async progress at 0.9 until activation is
            // allowed.
            _asyncOperation.allowSceneActivation = false;
        }
        // The panel stays up for the full wait even if loading finishes sooner.
        yield return new WaitForSeconds(waitTime);

        if (_asyncOperation != null)
        {
            _asyncOperation.allowSceneActivation = true;

            while (!_asyncOperation.isDone)
            {
                yield return null;
            }
        }

        // Clearing the reference also stops LateUpdate from touching the bar.
        if (_asyncOperation != null)
        {
            _asyncOperation = null;
        }
        else
        {
            SceneManager.LoadScene(_loadSceneName);
        }
        HideLoadFx(null, fxTime);
    }

	void LateUpdate()
	{
        if (panel.activeSelf && _asyncOperation != null)
        {
            // Example: waitTime 2 and 1 second elapsed gives 0.5.
            float progress = Mathf.Clamp01((RealTime - _timeStartLoad) / waitTime);
            // Shows the lower of the two values, except when the load sits at its 0.9 hold; then
            // time alone drives the bar to full. Example: load 0.3 and time 0.5 shows 0.3, while
            // load 0.9 and time 0.5 shows 0.5.
            if (_asyncOperation.progress < progress && _asyncOperation.progress != 0.9f)
            {
                RefreshProgress(_asyncOperation.progress);
            }
            else
            {
                RefreshProgress(progress);
            }
        }
    }

    private void RefreshProgress(float progress)
    {
        if (progressBar != null)
        {
            progressBar.value = progress;
        }
    }

    private void ShowLoadFx(System.Action OnCompleteCallback)
    {
        // pos is the resting position; from keeps its y, and only x is pushed off screen.
        Vector2 pos = panel.transform.position, from = pos;
        Transitions.TransitionFunction fn = Transitions.easeOut;
        EffectProc eProc = FxManager.GetEffectProc(panel);

        eProc.ClearEffects();
        eProc.unscaled = true;
        
        // flap sound
        eProc.AddEffect(new FxPlaySound(0,"pre_start_panel_flap"));
        
        // turn on panel
        eProc.AddEffect( new FxTurnActive(panel, 0, true){isNext = true});
        
        // move in
        from.x = Screen.width*1.5f;
        // The right and hint pieces start 1.5 screen widths to the right; progress and left start
        // half a screen width to the left.
        eProc.AddEffect(new FxMove(panel, fxTime){targetName = "right", from = from, to = pos, isNext = true, transitionFunction = fn});
        eProc.AddEffect(new FxMove(panel, fxTime){targetName = "hint", from = from, to = pos, isNext = true, transitionFunction = fn});
        
        from.x = -Screen.width*0.5f;
        eProc.AddEffect(new FxMove(panel, fxTime){targetName = "progress", from = from, to = pos, isNext = true, transitionFunction = fn});
        eProc.AddEffect(new FxMove(panel, fxTime){targetName = "left", from = from, to = pos, isNext = true, transitionFunction = fn});

        // A blank timed step carries the callback, which is OnShowCompletePanel when called from
        // Load, so loading starts only after the slides.
        eProc.AddEffect(new Effect(null, fxTime){onComplete = OnCompleteCallback});
        eProc.UpdateEffects(0f);
    }

    /// <summary>
    /// The fxTime parameter hides the class constant of the same name.
    /// </summary>
    private void HideLoadFx(System.Action OnCompleteCallback, float fxTime)
    {
        Vector2 pos = panel.transform.position, dest;
        EffectProc eProc = FxManager.GetEffectProc(panel);

        eProc.ClearEffects();
        eProc.unscaled = true;

        // flap sound
        eProc.AddEffect(new FxPlaySound(0,"pre_start_panel_flap"));
        
        Transitions.TransitionFunction fn = Transitions.easeIn;

        // move out
        dest = pos;
        // The slide-out mirrors ShowLoadFx: progress and left leave to the left, and right and
        // hint leave to the right, all with ease-in.
        dest.x = -Screen.width*0.5f;
        eProc.AddEffect(new FxMove(panel, fxTime){targetName = "progress", from = pos, to = dest, isNext = true, transitionFunction = fn});
        eProc.AddEffect(new FxMove(panel, fxTime){targetName = "left", from = pos, to = dest, isNext = true, transitionFunction = fn});
        
        dest.x = Screen.width*1.5f;
        eProc.AddEffect(new FxMove(panel, fxTime){targetName = "right", from = pos, to = dest, isNext = true, transitionFunction = fn});
        eProc.AddEffect(new FxMove(panel, fxTime){targetName = "hint", from = pos, to = dest, transitionFunction = fn});
        
        // turn off panel
        eProc.AddEffect(new FxTurnActive(panel, 0f, false){onComplete = OnCompleteCallback});
        eProc.UpdateEffects(0f);
    }
}
