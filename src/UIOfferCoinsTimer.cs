/*
 * Polls the offers manager on start and every frame for a coins offer. The group is shown only
 * while an offer exists. The timer text shows the offer's remaining span, formatted by UIUtils.
 */
using UnityEngine;
using UnityEngine.UI;

using Game;

public class UIOfferCoinsTimer : MonoBehaviour 
{
    [SerializeField] GameObject _group;
    [SerializeField] Text _timerText;

// Use this for initialization
	void Awake () 
    {
        // With no text assigned, it falls back to a Text on the same object.
        if(_timerText == null)
            _timerText = GetComponent<Text>();
	}

	void Start()
    {
        Refresh();
    }

	void LateUpdate () 
    {
        Refresh();
	}

    private void Refresh()
    {
        OfferData offerData = OffersManager.inst.GetCoinsOffer();
        bool isShowed = offerData!=null;
        if(_group != null)
        {
            _group.SetActive(isShowed);
        }
        // Skips the write when the text is inactive, for example inside a group that was just
        // hidden.
        if(isShowed && _timerText != null && _timerText.isActiveAndEnabled)
        {
            _timerText.text = UIUtils.ToTimeFormat(offerData.GetSpan());
        }
    }
}
