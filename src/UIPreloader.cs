/*
 * Startup loading screen. It starts loading either the start comics scene or the map in the
 * background with activation held back. Meanwhile a coroutine checks the server and, if online,
 * loads updates and initializes it, then loads levels from cache. Update runs the progress bar for
 * at least waitTime seconds and starts the scene once that time is up and initialization is done,
 * either at once or after the play button is pressed when canWaitClick is set. Orientation changes
 * swap the landscape and portrait layouts and rebind the bar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class UIPreloader : MonoBehaviour
{    
	AsyncOperation _asyncOperation;

	float _timer;
	bool _isInit;

	string _loadedSceneName = string.Empty;

	UnityEngine.UI.Slider _progressBar;
	public GameObject playBtn;
	public bool canWaitClick;

	public GameObject Landscape;
	public GameObject Portrait;

	void OnEnable()
	{
		ScreenOrientationsController.OnChangeOrientation += OnChangeOrientation;
	}

	void OnDisable()
	{
		ScreenOrientationsController.OnChangeOrientation -= OnChangeOrientation;
	}

	void OnChangeOrientation(ScreenOrient screenOrient)
	{
		Landscape.SetActive (!ScreenOrientationsController.isPortrait);
		Portrait.SetActive (ScreenOrientationsController.isPortrait);

		var orient = ScreenOrientationsController.isPortrait ? Portrait : Landscape;

		// The new layout's bar takes over the old bar's visibility, so a bar already hidden for
		// the play button stays hidden after rotation.
		bool isActiveWait = true;
		if (_progressBar) {
			isActiveWait = _progressBar.gameObject.activeSelf;
		}

		var progress = orient.transform.Find ("progress");
		if (progress) {
			_progressBar = progress.GetComponent<UnityEngine.UI.Slider> ();
		}
		
		if (_progressBar) {
			_progressBar.gameObject.SetActive (isActiveWait);
		}

		// Update is called directly so the new bar shows the current value right away.
		Update ();
	}

	void Start()
	{
        bool isComicsStart = GameSave.inst.canShowStartComics;
        _loadedSceneName = isComicsStart ? "ComicsStart" : "Map";
        _asyncOperation = SceneManager.LoadSceneAsync(_loadedSceneName);
        if (_asyncOperation != null) { 
			// Activation waits for StartScene; while activation is not allowed, Unity stops async
			// progress at 0.9.
			_asyncOperation.allowSceneActivation = false;
		}
		playBtn.SetActive(false);
		OnChangeOrientation (ScreenOrientationsController.curScreenOrientation);

		StartCoroutine(Init());
	}

	IEnumerator Init()
	{
		yield return SweetHouseServer.inst.CheckConnect();		
		if (SweetHouseServer.inst.isOnline)
		{
			yield return SweetHouseServer.inst.LoadUpdate();
			yield return SweetHouseServer.inst.Init();
		}

		_isInit = true;
		LevelManager.inst.LoadFromCash ();
	}

	void Update()
	{
		_timer = Mathf.Min (_timer + Time.deltaTime, waitTime);

		float fillAmount = _timer / waitTime;

		bool isComplete = _timer >= waitTime && _isInit;

		// The real load progress is shown while it lags behind the timer fraction and is below
		// 0.9, and completion is held back meanwhile. With waitTime 2, after one second the
		// fraction is 0.5; a load progress of 0.3 shows 0.3. Once loading reaches 0.9, the timer
		// fraction takes over.
		if (_asyncOperation != null && _asyncOperation.progress < fillAmount && _asyncOperation.progress < 0.9f) 
		{
			_progressBar.value = _asyncOperation.progress;
			isComplete = false;
		} 
		else 
		{
			_progressBar.value = fillAmount;
		}

		if (isComplete) {
			
			if (!canWaitClick ) {
				StartScene ();
			}
			else if (playBtn.activeSelf == false) 
			{
				playBtn.SetActive (true);
				_progressBar.gameObject.SetActive (false);
			}
		}
	}

	public void OnClickPlayBtn() 
	{
		StartScene ();
        // The comics flag that Start reads to choose the comics scene is cleared after the click.
        GameSave.inst.canShowStartComics = false;
    }
	
	void StartScene()
	{		
		if (_asyncOperation != null) {
			_asyncOperation.allowSceneActivation = true;
		} else {
			// Falls back to a normal load when no async operation was created.
			SceneManager.LoadScene(_loadedSceneName);
		}
	}

	public float waitTime = 2.0f;
}
