using System.Collections.Generic;
using UnityEngine;
using Match3;
using Fx;

/// <summary>
/// Ladybugs on the board: jewels of a colour made from the "Bug" prefab. After each player step
/// every bug crawls to a neighbouring cell; a bug destroyed counts for the "t_bag" goal.
/// </summary>
public class LadybugController : MonoBehaviour
{
    public float moveTime = 0.4f;

    GameField gf;
    Match3Logic m3Logic;
    bool _canStep;

    void Awake()
    {
        gf = GetComponent<GameField>();
        m3Logic = GetComponent<Match3Logic>();
    }

    void Start()
    {
        // The bugs go first after a step, before the snake turns.
        m3Logic.PreCompleteAllActionEvent.AddListener(OnCompleteAllActionHandler, (int)PriorityStep.Ladybag);
        m3Logic.OnStepEvent += OnStepHandler;
    }

    /// <summary> A bug of the colour type; the caller puts it in its cell </summary>
    public Jewel CreateBug(int type)
    {
        Jewel jewel = Spawner.Instantiate("Bug", transform).GetComponent<Jewel>();
        jewel.type = type;
        jewel.GetComponent<Bug>().RefreshType(type);
        return jewel;
    }

    /// <summary> Called before a jewel is destroyed </summary>
    public void BugDestroyJewel(int itr)
    {
        var jw = gf.GetJewel(itr);
        if (jw && jw.GetComponent<Bug>())
            GameStatistic.SendVar(StatID.MatchBag);
    }

    void OnStepHandler()
    {
        _canStep = true;
    }

    void OnCompleteAllActionHandler()
    {
        if (!_canStep || m3Logic.haveActions) return;
        _canStep = false;

        // The bugs are found first, so a bug that crawled is not moved again.
        List<int> bugs = new List<int>();
        for (int itr = 0; itr < gf.field.numCells; itr++)
        {
            if (IsBug(itr))
                bugs.Add(itr);
        }

        foreach (int itr in bugs)
        {
            int to = GetRandomNext(itr);
            if (to < 0)
                continue;
            // The bug and the jewel it crawls to change places.
            Jewel bug = gf.GetJewel(itr);
            Jewel other = gf.GetJewel(to);
            gf.SetJewel(to, bug);
            gf.SetJewel(itr, other);
            MoveJewel(bug, to);
            MoveJewel(other, itr);
            bug.GetComponent<Bug>().Move();
        }
    }

    bool IsBug(int itr)
    {
        var jw = gf.GetJewel(itr);
        return jw && jw.GetComponent<Bug>();
    }

    /// <summary> A random neighbour with a free colour jewel, -1 when there is none </summary>
    int GetRandomNext(int itr)
    {
        var field = gf.field;
        if (IsHeld(itr))
            return -1;
        List<int> result = new List<int>();
        Index index = field.ItrToIndex(itr);
        Index n = new Index();
        for (int d = -1; d <= 1; d += 2)
        {
            if (IsFree(index.CopyTo(n, d, 0)))
                result.Add(field.IndexToItr(n));
            if (IsFree(index.CopyTo(n, 0, d)))
                result.Add(field.IndexToItr(n));
        }
        return result.Count > 0 ? result[Random.Range(0, result.Count)] : -1;
    }

    bool IsFree(Index index)
    {
        if (!gf.field.IsValidIndex(index))
            return false;
        int itr = gf.field.IndexToItr(index);
        return gf.GetJewel(itr) && Algorithm.IsValidType(gf.field.GetType(itr)) && !IsBug(itr) && !IsHeld(itr);
    }

    /// <summary> Locked, or under ice </summary>
    bool IsHeld(int itr)
    {
        return gf.field.GetCell(itr).isLock || gf.field.IsState(itr, CellFlag.Freeze | CellFlag.Freeze2);
    }

    void MoveJewel(Jewel jewel, int itr)
    {
        var efx = FxManager.GetEffectProc(jewel.gameObject);
        efx.DoneEffects();
        var p = (Vector3)gf.IndexToWorldPoint(gf.field.ItrToIndex(itr));
        efx.AddEffect(new FxMoveTo(jewel.gameObject, moveTime) { isLocal = true, to = p, transitionFunction = Transitions.easeInOut });
        m3Logic.LockJewel(itr, moveTime);
    }
}
