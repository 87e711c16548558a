/*
 * General message dialog. ShowMsg shows the panel, then sets the title and message. The stored
 * callback runs after the hide finishes, so the caller continues only once the dialog is closed.
 * SetLocalizeTerm treats each string as a localization term when the Text has an I2 Localize
 * component, and otherwise writes it as plain text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMsgPanel : UIBasePanel
{
    public static UIMsgPanel inst {get; private set;}

    public Text _msgText;
    public Text _tileText;

    private string _tile;
    private string _msg;
    private System.Action _callback;
    
    protected override void Awake()
    {
        base.Awake();
        inst = this;
    }

    public void Set(string tile, string msg, System.Action callback = null)
    {
        _tile = tile;
        _msg = msg;
        // A null callback means nothing runs on close.
        _callback = callback;

        SetLocalizeTerm(_tileText, _tile);
        SetLocalizeTerm(_msgText, _msg);
    }

    public void ShowMsg(string tile, string msg, System.Action callback)
    {
        Show();
        Set(tile, msg, callback);
    }

    protected override void OnHideComplete()
    {
        base.OnHideComplete();
        if(_callback!=null)
            _callback();
    }

    public static void SetLocalizeTerm(Text text, string localizeTerm)
    {
        // A missing Text, by Unity's null check, is skipped.
        if(text)
        {
            I2.Loc.Localize locText = text.GetComponent<I2.Loc.Localize>();
            if(locText)
            {
                // The term is resolved by the Localize component, not written directly.
                locText.Term = localizeTerm;
            }
            else
            {
                text.text = localizeTerm;
            }
        }

    }
}
