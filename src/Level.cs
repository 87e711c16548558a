using System;
using System.Collections.Generic;
using UnityEngine;
using Match3;

/// <summary>
/// The running level of the Game scene: its goals and step limit, made from the selected level's
/// data. It ends the game when the board is still with every goal met or no step left.
/// </summary>
public class Level : MonoBehaviour
{
    public static Level current { get; private set; }

    // Played on a win; its end (UIFinishSplash) swaps in the win panel.
    public GameObject finishSplash;
    public UIOutStepsPanel outStepsPanel;

    public int index { get; private set; }
    public Match3LevelMode levelMode { get; private set; }
    // The goals, without the step limit.
    public List<Requirement> requirements { get; private set; }
    public Requirement stepsReq { get; private set; }
    // How many times steps were bought in this level.
    public int buyStepsCount { get; private set; }

    public event Action OnCompleteAllReq;

    GameField gf;
    Match3Logic m3Logic;
    float startTime;
    int stars;
    bool isEnd;
    bool isCompleteRaised;
    bool isOutSteps;

    #region Properties
    public bool isCompleteAllReq
    {
        get
        {
            foreach (var req in requirements)
            {
                if (!req.isComplete)
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The mean of each goal's share done, 0 to 1.
    /// </summary>
    public float percentComplete
    {
        get
        {
            if (requirements.Count == 0)
                return 1f;
            float sum = 0;
            foreach (var req in requirements)
            {
                sum += req.isComplete ? 1f : req.val / req.needVal;
            }
            return sum / requirements.Count;
        }
    }

    public int LeftGoalsTotal
    {
        get
        {
            int left = 0;
            foreach (var req in requirements)
            {
                left += (int)req.leftVal;
            }
            return left;
        }
    }

    public int priceSteps
    {
        get { return Params.inst.GetPriceSteps(buyStepsCount); }
    }

    int moneyUsed
    {
        get { return (int)GameStatistic.inst.GetStatValue("t_moneyUsed"); }
    }
    #endregion

    void Awake()
    {
        current = this;

        var data = LevelManager.inst.selectLevelData;
        index = LevelManager.inst.selectLevel;
        levelMode = (Match3LevelMode)data.mode;

        // The level stats start from zero before the goals read them.
        GameStatistic.inst.Reset();

        requirements = new List<Requirement>();
        foreach (var reqData in data.requirements)
        {
            var req = new Requirement(reqData.stat, reqData.need);
            if (reqData.stat == "t_steps")
            {
                stepsReq = req;
                continue;
            }
            req.OnComplete += OnCompleteReq;
            requirements.Add(req);
        }

        GameStatistic.inst.RegisterCallback("t_score", OnScoreChange);
    }

    void Start()
    {
        GameSave.inst.StartLevel(index);
        startTime = Time.time;

        gf = FindObjectOfType<GameField>();
        m3Logic = gf.m3Logic;
        gf.LoadLevel();
        m3Logic.CompleteAllActionEvent.AddListener(OnCompleteAllAction, 100);

        ItemManager.inst.UseStartBonuses();
    }

    void OnDestroy()
    {
        GameStatistic.inst.UnregisterCallback("t_score", OnScoreChange);
        foreach (var req in requirements)
        {
            req.Release();
        }
        stepsReq.Release();
        if (current == this)
            current = null;
    }

    void Update()
    {
        // Giving up on the out-of-steps panel shows the summary with no step added: the fail is
        // recorded then, once.
        if (isOutSteps && GameUI.current.SummaryPanel.visible)
        {
            isOutSteps = false;
            GameSave.inst.FailLevel(index, moneyUsed);
        }
    }

    public void Pause(bool pause)
    {
        // The board and the mode components on it take the message.
        m3Logic.SendMessage("Pause", pause, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Buys Params.stepsAddOfBuy steps for priceSteps coins; false when the coins are short.
    /// </summary>
    public bool TryAddSteps()
    {
        int price = priceSteps;
        if (!GameSave.inst.TrySpendPrem(price))
            return false;

        buyStepsCount++;
        GameAnalytics.SendBuyMoves(index + 1, GameSave.inst.GetLevelTryCount(index), (int)stepsReq.val, buyStepsCount, price);
        AddSteps(Params.inst.stepsAddOfBuy);
        return true;
    }

    /// <summary>
    /// The video reward.
    /// </summary>
    public void AddAdditionalSteps()
    {
        AddSteps(Params.inst.addStepsByBonus);
    }

    void AddSteps(int count)
    {
        stepsReq.Reset(stepsReq.needVal + count);
        isEnd = false;
        isOutSteps = false;
        m3Logic.ResumeGame();
    }

    void OnCompleteReq(Requirement req)
    {
        if (!isCompleteRaised && isCompleteAllReq)
        {
            isCompleteRaised = true;
            if (OnCompleteAllReq != null)
                OnCompleteAllReq();
        }
    }

    /// <summary>
    /// Stars come with the score, so a stars goal follows it during the level.
    /// </summary>
    void OnScoreChange(float score)
    {
        int newStars = LevelManager.inst.GetLevelData(index).GetStarsByScore((int)score);
        if (newStars > stars)
        {
            GameStatistic.SendVar(StatID.Stars, newStars - stars);
            stars = newStars;
        }
    }

    /// <summary>
    /// Runs after the mode listeners, when a move has settled.
    /// </summary>
    void OnCompleteAllAction()
    {
        if (isEnd || m3Logic.haveActions)
            return;

        if (isCompleteAllReq)
        {
            Win();
        }
        else if (stepsReq.leftVal <= 0)
        {
            isEnd = true;
            isOutSteps = true;
            m3Logic.EndGame();
            ProcessDelay.Cell(ShowOutSteps, Params.inst.showOutStepDelay);
        }
    }

    void Win()
    {
        isEnd = true;
        m3Logic.EndGame();

        int score = (int)GameStatistic.inst.GetStatValue("t_score");
        int countStars = LevelManager.inst.GetLevelData(index).GetStarsByScore(score);
        GameSave.inst.CompleteLevel(index, score, Time.time - startTime, countStars, moneyUsed);

        finishSplash.SetActive(true);
    }

    void ShowOutSteps()
    {
        outStepsPanel.ShowQueue();
    }
}
