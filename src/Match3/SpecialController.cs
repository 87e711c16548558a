/*
 * TypeGenerator draws a type by weighted chance, and SpecialController marks jewels special. Init
 * places the specials the level lists as space-separated cell itrs and sets the spawn quota to the
 * "t_special" requirement minus those entries. OnNewJewel turns a valid new jewel special once
 * enough jewels have arrived while quota is left, and SpecialDestroyJewel returns one to the quota
 * for each special jewel destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using Match3;
using Fx;

namespace Match3
{
    public class TypeGenerator
    {
        int _chanceAll;
        List<ChanceData> _chanceTypes = new List<ChanceData>();

        /// <summary>
        /// Builds a new list in insertion order on each read.
        /// </summary>
        public List<int> listTypes
        {
            get
            {
                List<int> result = new List<int>();

                foreach(var data in _chanceTypes)
                {
                    result.Add(data.type);
                }

                return result;
            }
        }

        /// <summary>
        /// Types 0 to n-1 each get weight 100, so all are equally likely.
        /// </summary>
        public void SetDefault(int defTypesCount)
        {
            Clear();
            for (int i=0;i< defTypesCount;i++)
            {
                Add(i, 100);
            }
        }

        public void Clear()
        {
            _chanceAll = 0;
            _chanceTypes.Clear();
        }

        public void Add(int type, int chance)
        {
            _chanceAll += chance;
            _chanceTypes.Add(new ChanceData() { type = type, chance = chance });
        }

        public int Generate()
        {
            int result = -1;
            // r is in [0, total); each entry takes the next w values of it, so a zero weight is
            // never picked.
            int r = Random.Range(0, _chanceAll);
            // With weights 100 and 50 and r = 120, the first entry fails, r drops to 20, and the
            // second is chosen. An empty list returns -1.
            foreach (var chanceData in _chanceTypes)
            {
                int w = chanceData.chance;
                if (w > r)
                {
                    result = chanceData.type;
                    break;
                }
                r -= w;
            }

            return result;
        }

    }

    public class ChanceData
    {
        public int chance;
        public int type = -1;
    }

    public class SpecialController : MonoBehaviour
    {
        GameField gf;
        int numSpawnSpecial;
        int nextNewSpecial;
        int specialChance = 5;

        void Start()
        {

        }

        public void Init(GameField gf, LevelManager.LevelData level)
        {
            this.gf = gf;
            int placedSpecials = 0;
            if (level.field.specials != string.Empty)
            {
                var splits = level.field.specials.Split(' ');
                foreach (var split in splits)
                {
                    // int.Parse throws on any entry that isn't a number.
                    SetSpecial(int.Parse(split), false);
                }
                // Every entry counts, including ones SetSpecial skipped; a requirement of 5 with
                // "12 30" leaves a quota of 3.
                placedSpecials = splits.Length;
            }
            numSpawnSpecial = level.GetRequirementNeed("t_special");
            numSpawnSpecial -= placedSpecials;
            specialChance = level.special.chance;
        }

        public void SetSpecial(int itr, bool isEdit)
        {

            var jewel = gf.GetJewel(itr);
            if (jewel != null && Algorithm.IsValidType(jewel.type))
            {
                // Outside edit mode a call only marks a jewel. In edit mode it switches a special
                // jewel back off, keeping its position across Release.
                if (!jewel.isSpecial)
                {
                    jewel.isSpecial = true;
                    FxManager.AddSpecial(jewel);
                }
                else
                if (isEdit)
                {
                    var pos = jewel.transform.position;
                    jewel.isSpecial = false;
                    jewel.Release();
                    jewel.transform.position = pos;
                }

            }
        }

        public void SpecialDestroyJewel(int itr)
        {
            var jw = gf.GetJewel(itr);
            // Reads the jewel still in the cell, so it has to run while the special jewel is
            // there.
            if(jw && jw.isSpecial)
            {
                numSpawnSpecial++;
            }
        }

        void OnNewJewel(Jewel jewel)
        {
            if (enabled == false) return;

            if (numSpawnSpecial > 0)
            {

                // The counter grows only while quota remains. With specialChance 5 the fifth new
                // jewel becomes special; if that jewel has no valid type, the counter stays at 5
                // or above and the next valid jewel gets it.
                if (++nextNewSpecial >= specialChance
                    && Algorithm.IsValidType(jewel.type))
                {
                    nextNewSpecial = 0;
                    numSpawnSpecial--;
                    jewel.isSpecial = true;
                    FxManager.AddSpecial(jewel);
                }
            }

        }
    }
}
