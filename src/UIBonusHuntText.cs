/*
 * Shows the countdown of either the roulette panel or the bonus-hunt panel, chosen by isRoulette,
 * and redraws it every LateUpdate. The container is visible only while the chosen timer runs, and
 * it is hidden when that panel does not exist.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIBonusHuntText : MonoBehaviour
{
    [SerializeField]
    private Text text;
    [SerializeField]
    private GameObject container;
    public bool isRoulette;
    
    private void Awake()
    {
        if (text == null)
        {
            text = GetComponent<Text>();
        }
    }

    private void Start()
    {
        Refresh();
    }

    private void LateUpdate()
    {
        Refresh();
    }

    private void Refresh()
    {
        // Only the panel of the chosen timer is needed.
        if (isRoulette ? (UIRoulettePanel.current == null) : 
            (UIBonusHuntPanel.current == null))
        {
            if (container != null)
            {
                container.SetActive(false);
            }
            return;
        }

        if (isRoulette)
        {
            Refresh(UIRoulettePanel.current.IsLockTimer(), UIRoulettePanel.current.GetUnlockDataTime());
        }
        else
        {
            Refresh(UIBonusHuntPanel.current.IsLockTimer(), UIBonusHuntPanel.current.GetTimeNextBonus());
        }

    }

    private void Refresh(bool isTimer, DateTime time)
    {
        if (container != null)
        {
            container.SetActive(isTimer);
        }
        // When the timer is off, the container is hidden and the text keeps its last value.
        if (isTimer)
        {
            TimeSpan span = time - GameController.timeNow;
            if (text != null)
            {
                if (span.TotalMinutes > 0)
                {
                    // Formats the remaining time as hours, minutes and seconds: 1 h 5 min 3 s
                    // gives "01:05:03".
                    text.text = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);
                }
                else
                {
                    text.text = string.Empty;
                }
            }
        }
    }
}
