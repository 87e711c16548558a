/*
 * Win result panel. On show it reads the selected level's saved result to look up a first-time
 * reward count, and shows either the reward block or the score block. When stars exist it counts
 * the score up from 0 and schedules one ShowStar call per earned star. On hide, a visible reward
 * count is passed to the migrate-reward panel, which moves it from its position.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UILevelResultWin : UIBasePanel
{
    [SerializeField] Text scoreText;
    [SerializeField] Text levelText;
    [SerializeField] Transform stars;
    [SerializeField] Text rewardCountText;
    public float showStarsDelay;
    public float showStarBetweenDelay = 0.5f;
    int curStar;

    protected override void OnShow()
    {
        base.OnShow();
        var data = GameSave.inst.GetResultLevelData(LevelManager.inst.selectLevel);
        // The reward index is one less than data.cc.
        var rewardIndex = data.cc - 1;
        int rewardCount = LevelManager.inst.selectLevelData.GetFirstRewardCount(rewardIndex);

        if (rewardCountText)
        {
            // A count above zero shows the reward block and hides the score block; zero or less
            // does the opposite.
            rewardCountText.transform.parent.gameObject.SetActive(rewardCount > 0);
            rewardCountText.text = rewardCount.ToString();
        }

        if (scoreText)
        {
            scoreText.transform.parent.gameObject.SetActive(rewardCount <= 0);
        }

        levelText.text = string.Format(ScriptLocalization.Get(levelText.GetComponent<Localize>().Term), LevelManager.inst.selectLevel + 1);
        var score = (int)GameStatistic.inst.GetStatValue("t_score");
        // The score counts up only when a star row exists; otherwise it is shown directly.
        if (scoreText && scoreText.gameObject.activeInHierarchy)
        {
            if (stars != null)
            {
                scoreText.text = "0";
                scoreText.SendMessage("AddEffect", new Fx.UICounterFx(scoreText, 1, score));
            }
            else
            {
                scoreText.text = score.ToString();
            }
        }

        if (stars != null)
        {
            var countStars = LevelManager.inst.selectLevelData.GetStarsByScore(score);
            for (int i = 0; i < stars.childCount; ++i)
            {
                stars.GetChild(i).gameObject.SetActive(false);
                if(i < countStars)
                {
                    // Stars are hidden first. Star i appears at showStarsDelay + i ×
                    // showStarBetweenDelay: with 1 s and 0.5 s, three stars appear at 1, 1.5 and 2
                    // s. ShowStar reveals children in order through curStar.
                    Invoke("ShowStar", showStarsDelay + showStarBetweenDelay * i);
                }
            }
        }
    }

    protected override void OnKeyBack()
    {
        GameUI.current.SummaryPanel.OnCloseClick();
    }

    protected override void OnHide()
    {
        base.OnHide();
        if(rewardCountText && rewardCountText.gameObject.activeInHierarchy)
        {
            UIMigrateRewardPanel.inst.MoveFrom(rewardCountText.transform.parent, rewardCountText.text);
        }
    }

    void ShowStar()
    {
        GameSfx.GetStar();
        stars.GetChild(curStar).gameObject.SetActive(true);
        ++curStar;
    }

    public void OnClickCloseBtn()
    {
        GameController.GotoMap();
    }

}
