/*
 * Awake builds one static Statistic. Each inspector StatDef becomes a Stat with the delegate that
 * GetFun picks for its incType, six fixed summing stats are added after them, and Load runs last.
 * The static helpers then feed values into that object by StatID name, so they depend on Awake
 * having run first.
 */
using UnityEngine;
using Exp;

public class GameStatistic : MonoBehaviour
{
	
    public static Statistic inst { get; private set; }

    public StatDef[] stats;

    [System.Serializable]
    public class StatDef
    {
        public string name;
        public StatID id;
        public float defaultVal;
        public bool temporary;
		public StatIncType incType;
    }

    private void Awake()
    {
        // inst is static, so a later GameStatistic skips setup and its own stats array is never
        // registered.
        if (inst != null) return;

        Debug.Log("GameStatistic enter");
		
        inst = new Statistic();

        for (int i = 0, cnt = stats.Length; i < cnt; i++)
        {
            var st = stats[i];
            var stat = new Stat( st.name, GetFun(st.incType), st.temporary, st.defaultVal);
            inst.AddStat(StatIDToString(st.id), stat);
        }
        // These stats are added whatever the stats array holds; all of them sum and start at 0.
        inst.AddStat(StatIDToString(StatID.OpenBox), new Stat("s_openBox", Stat.Summ, false, 0f));
        inst.AddStat(StatIDToString(StatID.SpinRoulette), new Stat("s_spinRoul", Stat.Summ, false, 0f));
		
        inst.AddStat(StatIDToString(StatID.FBLogin), new Stat("s_fbLogin", Stat.Summ, false, 0f));
        inst.AddStat(StatIDToString(StatID.FBInvite), new Stat("s_fbinvite", Stat.Summ, false, 0f));
        inst.AddStat(StatIDToString(StatID.FBShare), new Stat("s_fbshare", Stat.Summ, false, 0f));
        inst.AddStat(StatIDToString(StatID.VKShare), new Stat("s_vkshare", Stat.Summ, false, 0f));
		
        inst.Load();
    }

    public static void SendMatchElem(int type, int count = 1)
    {
        // Element type t goes to the StatID numbered t + 1, so type 0 counts under member 1. The
        // same count is also added to MatchElems.
        SendVar((StatID)(1 + type), count);
        SendVar(StatID.MatchElems, count);
    }

    public static void SendScore(float score)
    {
        SendVar(StatID.Score, score);
    }

    public static void SendVar(StatID id, float val = 1f)
    {
        inst.SendVar(StatIDToString(id), val);
    }

    public static Stat GetStat(string name)
    {
        return inst.GetStatByName(name);
    }

    /// <summary>
    /// The enum name is the key both in AddStat and in SendVar, so the two sides match.
    /// </summary>
    public static string StatIDToString(StatID id)
    {
        return id.ToString();
    }

    public enum StatIncType
    {
        Summ,
        Min,
        Max,
        Replace
    }

    public static Stat.StatDelegate GetFun(StatIncType type)
    {
        switch (type)
        {
            case StatIncType.Summ:
                return Stat.Summ;
            case StatIncType.Min:
                return Stat.Min;
            case StatIncType.Max:
                return Stat.Max;
            case StatIncType.Replace:
                return Stat.Replace;
        }
        // An incType outside the four cases yields a null delegate.
        return null;
    }
}
