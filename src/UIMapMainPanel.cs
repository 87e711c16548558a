/*
 * Shows and hides the map's main panel on the object for the current orientation. _visible is the
 * requested state. If that object has an Animator, show and hide play animator states; otherwise
 * the object is toggled directly. Awake starts the panel hidden on the portrait object.
 */
using UnityEngine;

public class UIMapMainPanel : MonoBehaviour 
{
    public static UIMapMainPanel inst { get; private set; }

    public GameObject Landscape;

    public GameObject Portrait;

    public GameObject MobileLandscape;

    /// <summary>
    /// The landscape layout is MobileLandscape; the Landscape field is only deactivated in Awake.
    /// </summary>
    public GameObject LandscapeGO
    {
        get { return MobileLandscape; }
    }

    private Animator _animator;
    private GameObject _curOrientObj;

    private bool _visible = true;

    void Awake()
    {
        inst = this;
        MobileLandscape.SetActive(false);

        Landscape.SetActive(false);
        Portrait.SetActive(false);

        _visible = false;
        _curOrientObj = Portrait;
        _curOrientObj.SetActive(_visible);
    }

    void Start()
    {
    }

    public void StartShow()
    {
        UIPlayerPanel.current.Show();
        Show();
    }

    public void Show()
    {
        // Show is refused while another panel has focus or panels are queued.
        if(_visible || PanelManager.focus || PanelManager.haveQueue)
            return;
        _visible = true;
        _curOrientObj.SetActive(_visible);
        if(_animator)
        {
            _animator.Play("show");
        }
    }

    public void Hide()
    {
        if(!_visible)
            return;
        _visible = false;
        // With an Animator, the object stays active while the hide state plays.
        if(_animator)
        {
            _animator.Play("hide");
        }
        else
        {
            _curOrientObj.SetActive(_visible);
        }
    }

    public void HideAll()
    {
        _visible = false;
        if(_animator)
        {
            _animator.Play("hide");
        }
        // Unlike Hide, HideAll also deactivates the object at once.
        _curOrientObj.SetActive(_visible);
    }

    private void OnChangeOrientation(ScreenOrient orientation)
    {
        LandscapeGO.SetActive(true);
        // MobileLandscape is activated first, but Portrait wins whenever it is active.
        _curOrientObj = Portrait.activeSelf ? Portrait : LandscapeGO;
        _animator = _curOrientObj.GetComponent<Animator>();
        if(_animator)
        {
            if(_visible)
            {
                _animator.Play("normal");
            }
            else
            {
                _animator.Play("hide");
                // Ten updates of maximumDeltaTime push the hide state forward so the object lands
                // in its hidden pose without visible playback.
                for(int i=0;i<10;i++)
                    _animator.Update(Time.maximumDeltaTime);
            }
        }
        else
        {
            _curOrientObj.SetActive(_visible);
        }
    }
}
