/*
 * OnAnimComplete starts a coroutine that waits for the end of the frame, hides this splash, and
 * then swaps in the summary's win panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIFinishSplash : MonoBehaviour
{
    void OnAnimComplete()
    {
        StartCoroutine(ShowWin());
    }

    IEnumerator ShowWin()
    {
        yield return new WaitForEndOfFrame();

        gameObject.SetActive(false);

        GameUI.current.SummaryPanel.winPanel.ShowSwap();
    }
}
