using System;
using UnityEngine;

/// <summary>
/// A level goal: follows the GameStatistic stat of its name until the value reaches needVal.
/// </summary>
public class Requirement
{
    public string statName { get; private set; }
    public float val { get; private set; }
    public float needVal { get; private set; }

    public event Action<Requirement> OnChange;
    public event Action<Requirement> OnComplete;

    public float leftVal
    {
        get { return Mathf.Max(needVal - val, 0); }
    }

    public bool isComplete
    {
        get { return val >= needVal; }
    }

    public Requirement(string statName, float needVal)
    {
        this.statName = statName;
        this.needVal = needVal;
        val = GameStatistic.inst.GetStatValue(statName);
        GameStatistic.inst.RegisterCallback(statName, OnStatChange);
    }

    /// <summary>
    /// New target; the value is kept.
    /// </summary>
    public void Reset(float needVal)
    {
        this.needVal = needVal;
        if (OnChange != null)
            OnChange(this);
    }

    /// <summary>
    /// Stops following the stat, which outlives the level.
    /// </summary>
    public void Release()
    {
        GameStatistic.inst.UnregisterCallback(statName, OnStatChange);
    }

    void OnStatChange(float value)
    {
        bool wasComplete = isComplete;
        val = value;
        if (OnChange != null)
            OnChange(this);
        // OnComplete fires on the change that reaches the target.
        if (!wasComplete && isComplete && OnComplete != null)
            OnComplete(this);
    }
}
