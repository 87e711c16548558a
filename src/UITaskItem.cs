/*
 * Shows one goal's target number and, when both markers exist, a done or fail marker; for the
 * stars goal it shows the score needed for that many stars instead of the star count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITaskItem : MonoBehaviour
{
    public Image icon;
    public Text num;
    public GameObject done;
    public GameObject fail;

    public void Init(string statName, int need, bool isDone)
    {
    	num.text = need.ToString();
        if (statName == "t_stars") {
            num.text = LevelManager.inst.selectLevelData.GetScoreByStars(need).ToString();
        }
        if (done != null && fail != null) {
            done.SetActive(isDone);
            fail.SetActive(!isDone);
        }
    }
}
