/*
 * Shows short popup texts over the match-3 field. A reshuffle message appears when the field is
 * mixed, and a praise text is chosen by how many jewels were matched in one chain of actions.
 * MatchJewelEvent calls are counted, and when all actions finish the best reached threshold is
 * shown, after which praise is locked for timeLock seconds. Popups are suppressed between the
 * pre-end-game and resume events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupGameText : MonoBehaviour {
    public GameObject textObj;

    public float timeLock = 5.0f;
    private bool _isActiveGame = true;
    private bool _isLock;

    private int matchCount;

    [Serializable]
    private class TextData
    {
        public int count;
        public string text = string.Empty;
    }

    /// <summary>
    /// The list is scanned from the last entry back and the first reached threshold wins. With
    /// counts 3, 5 and 8 in ascending order and 6 matches, the text for 5 is shown.
    /// </summary>
    [SerializeField] private List<TextData> matchTexts = new List<TextData>();

    void Awake () {
       textObj.gameObject.SetActive (false);
    }

	void Start()
	{
		var logic = GameObject.FindObjectOfType<Match3.Match3Logic> ();

		logic.PreMixFieldEvent += OnMixFieldHandler;
		logic.PreEndGameEvent += Deactive;
        logic.ResumeGameEvent += Active;
        logic.PreCompleteAllActionEvent.AddListener(OnCompleteAllAction, 0);
        logic.MatchJewelEvent += OnReleaseCellHandle;
        
		Active ();
	}

	void Active()
	{
		_isActiveGame = true;
	}

	void Deactive()
	{
		_isActiveGame = false;
	}

	void OnDestroy()
	{
		Deactive ();
	}

	void OnMixFieldHandler()
	{
		ShowText ("Reshuffle");
	}

	public void ShowText(string text)
    {
        // A popup already on screen is not replaced. Activating the object starts its animation
        // from the beginning.
        if (textObj.gameObject.activeSelf) return;

        textObj.gameObject.SetActive(false);
        textObj.gameObject.SetActive(true);
        var txt = textObj.GetComponentInChildren<UnityEngine.UI.Text>();
        // When a Localize component exists, the string is set as a localization term; otherwise it
        // is written as raw text.
        I2.Loc.Localize localize = txt ? txt.GetComponent<I2.Loc.Localize>() : null;
        if (localize)
        {
            localize.Term = text;
        } else if (txt) {
            txt.text = text;
        }

        float time = 1.5f;

        Animator animator = textObj.GetComponent<Animator>();
        if (animator)
        {
            // One animator update makes the current state's length available. That length, or 1.5
            // seconds without an animator, sets when the popup hides.
            animator.Update(0);
            time = animator.GetCurrentAnimatorStateInfo(0).length;
        }
       
        ProcessDelay.Cell(OnCompleteAnimation, time);
    }

	void OnCompleteAnimation()
	{
		textObj.gameObject.SetActive (false);
	}

    void OnCompleteAllAction()
    {
        if (_isActiveGame && !_isLock)
        {
            for(int i = matchTexts.Count - 1; i >= 0; i--)
            {
                var textData = matchTexts[i];
                if (matchCount >= textData.count)
                {                                        
                    ShowText(textData.text);
                    _isLock = true;
                    ProcessDelay.Cell(ResetLock, timeLock);
                    break;
                }
            }
        }
        // The count is reset after every finished chain, whether or not a text was shown.
        matchCount = 0;
    }

    void OnReleaseCellHandle(int itr)
    {
        matchCount++;
    }

    private void ResetLock()
    {
        _isLock = false;
    }
}
