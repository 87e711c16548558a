/*
 * Each late update writes a life timer into this object's Text. It shows the remaining
 * unlimited-life time, or else the countdown to the next life, or else the localized "full" text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGotLifeTime : MonoBehaviour
{
    private Text target;

    void Start()
    {
        target = GetComponent<Text>();
    }

    void LateUpdate()
    {
        if (GameSave.inst.IsUnlimitLife())
        {
            var t = (GameSave.inst.unlimTimeLife - GameController.timeNow);
            // Only the Minutes and Seconds parts of the span are shown.
            target.text = string.Format("{0:d2}:{1:d2}", t.Minutes, t.Seconds);
        }
        else if(GameSave.inst.timeNextLife > 0)
		{
			// The remaining time in milliseconds, as msToTime expects.
			int spanTimeMs = (int)(GameSave.inst.timeNextLife - GameSave.GetRealTime());
            target.text = msToTime(spanTimeMs);
        }
        else
        {
            target.text = Localization.GetText("full");
        }
    }

    /// <summary>
    /// Hours wrap at 24: 3,725,000 ms gives "1:02:05".
    /// </summary>
    public static string msToTime(int duration)
    {
        var secs = (duration / 1000) % 60;
        var mins = (duration / 60000) % 60;
        var hours = (duration / 3600000) % 24;
        // Under an hour the hour field is dropped, so 65,000 ms gives "01:05".
        if (hours > 0)
        {
            return string.Format("{0}:{1:d2}:{2:d2}", hours, mins, secs);
        }
        return string.Format("{0:d2}:{1:d2}", mins, secs);
    }
}
