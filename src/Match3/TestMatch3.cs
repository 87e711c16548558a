/*
 * Runs an interactive 9x9 match-three board. It creates one Element per field cell, fills the
 * field with random types and copies each cell's type and bonus onto its Element. A click selects
 * a cell, and a click on an adjacent cell asks the algorithm to swap the two. The algorithm
 * reports swaps, falls and spawns through events, and each event queues a move animation in the
 * effects set. LateUpdate waits until no animation is running, then advances the algorithm one
 * step, refreshes the visuals and shows how many matches exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fx;
using UnityEngine.UI;


public enum StatID:int
{
    Steps,
    MatchElem0,
    MatchElem1,
    MatchElem2,
    MatchElem3,
    MatchElem4,
    MatchElem5,
    MatchElem6,
    MatchUnder, // count element, destroyed under Video
    MatchFreeze, //count element, destroyed under Freeze
    MatchBrick, //count element, destroyed under Brick
    Score,
    LevelTime,
    Life,
    Prem,
    Stars,
    DownElem, //use ice block
    MatchElems, // more 4 in match
    MatchSpecial, //match special element
    MatchBag, // match Ladybag
    MatchBox, // match box
    MoneyUsed, //how money use
    OpenBox, //open in box
    SpinRoulette,//use roulette
    FBLogin,
    FBInvite,
    FBShare,    
    VKShare,
    
}

public enum RewardType
{
    None,
    Coins,
    UnlockChest,
    UnlockRoulette,
    Steps,
    Twist,
    Mix,
    Firework,
    Del,
    Broom,
    Boer,
    Bomb,
    FireworkGame,
    Life,
    LifeUnlim,
    Energy
}

public enum Match3LevelMode : int
{
    Normal,
    Batle,
    Pyramid,
    Well,
    Sfinks,
    Totem,
    Beam,
    Rock,
    Pyramid2,
    IndiaMan
}

/// <summary>
/// Members carry explicit values spaced ten apart rather than the default sequence.
/// </summary>
public enum PriorityStep : int
{
    Ladybag = 10,
    Snake = 20,
    Bee = 30,
    Battle = 40,
    Bot = 50
}

namespace Match3
{
        public class TestMatch3 : MonoBehaviour
        {
            public Text textAnalize;
            public Element ElementPrefab;            
            /// <summary>
            /// Side length of one cell in local units; positions, click lookup and fall durations
            /// all scale with it.
            /// </summary>
            public const float quadSize = 0.765f;
            /// <summary>
            /// Half a cell, so an element sits at its cell's centre rather than its corner.
            /// </summary>
            Vector2 quadOffset = new Vector2(quadSize * 0.5f, -quadSize * 0.5f);
            /// <summary>
            /// Half the field's size, set in Awake once the field is sized; subtracting it centres
            /// the grid on this transform, giving (3.4425, -3.4425) for 9x9.
            /// </summary>
            Vector2 worldOffset = Vector2.zero;
            Vector2 fieldOffset = Vector2.zero;
            float fieldScale = 1;


            Element[] elems;
            List<MatchResult> matchResults = new List<MatchResult>();
            Algorithm algorithm = new Algorithm();
            /// <summary>
            /// Null while no cell is selected.
            /// </summary>
            Index selectIndex;
            /// <summary>
            /// Animations started by the latest step; as a set, the same proc added twice keeps one
            /// entry.
            /// </summary>
            HashSet<EffectProc> effects = new HashSet<EffectProc>();
            public float complexity { get; set; }

            public Field field { get { return algorithm.field; } }

            void Awake()
            {
                List<int> types = new List<int>();
                types.Add(0);
                types.Add(1);
                types.Add(2);
                types.Add(3);
                types.Add(4);
                types.Add(5);
                types.Add(6);
                types.Sort((a, b) =>
                {
                    return 1 - 2 * UnityEngine.Random.Range(0, 2);
                });
                Debug.Log(types.ToString());
                foreach (int type in types)
                    Debug.Log(type);
                algorithm.field.Init(9, 9);
                // This must follow Init, because it reads cols and rows.
                worldOffset = new Vector2(field.cols, -field.rows) * quadSize * 0.5f;                
                // Elements use the same cell number as the field, so elems[itr] displays cell itr.
                elems = new Element[field.numCells];
                for (int itr = 0; itr < elems.Length; itr++)
                {
                    Element element = Element.Instantiate(ElementPrefab);
                    element.transform.SetParent(transform, false);
                    // Passing false keeps the local transform, so the localPosition set below is
                    // relative to this object.
                    element.transform.localPosition = IndexToWorldPoint(field.ItrToIndex(itr));
                    elems[itr] = element;
                }
                FillField();

                // Handlers are attached only after the initial fill.
                algorithm.OnDestroyElementEvent += OnDestroyElement;
                algorithm.OnFallElementEvent += OnFallElement;
                algorithm.OnNewElementEvent += OnNewElement;
                algorithm.OnSwapElementsEvent += OnSwapElement;

            }
           
            public void ApplyTypeCount(InputField input)
            {
                // Empty or non-numeric text is ignored.
                int count;
                if (int.TryParse(input.text, out count))
                    algorithm.typeGenerator.SetDefault(count);
            }

            public void FillField()
            {
                algorithm.Reset();
                algorithm.field.Clear();
                for (int itr = 0; itr < field.numCells; itr++)
                    algorithm.field.SetType(itr, algorithm.GenerateRandomTypeJewel(itr));
                RefreshGr();
            }
            void LateUpdate()
            {
                // While any queued animation is still running, the board is left untouched this
                // frame.
                foreach (var effect in effects)
                    if (effect.haveFx)
                        return;
                // Cleared before Step, because Step raises the events that add the next animations
                // to this set.
                effects.Clear();
                algorithm.Step();
                RefreshGr();
                // Restarts spawn stacking, so the next step's new elements begin one cell above
                // the field again.
                newIndex.i = -1;
                matchResults = algorithm.SearchMatchAll();
                textAnalize.text = "combo: " + matchResults.Count;
            }

            public void OnMouseDown()
            {
                Index index = WorldPointToIndex(GetMousePosition());
                // A second click on a different, adjacent cell swaps; any other click just moves
                // the selection there.
                if (selectIndex != null && index.Equals(selectIndex) == false && field.IsNext(selectIndex, index))
                {
                    algorithm.StartSwapElements(field.IndexToItr(selectIndex), field.IndexToItr(index), false);
                    selectIndex = null;
                }
                else
                    selectIndex = index;
            }

            private void RefreshGr()
            {
                // Copies type and bonus for every cell onto its Element, so the visuals match the
                // field after each change.
                for (int itr = 0; itr < field.numCells; itr++)
                {
                    Element element = elems[itr];
                    element.type = field.GetType(itr);
                    element.bonusType = field.GetBonus(itr);
                }
            }

            public Vector2 GetMousePosition()
            {
                // The result is in the board's unscaled local frame, which is what
                // WorldPointToIndex expects.
                Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                pos -= fieldOffset;
                return pos / fieldScale;
            }

            public Vector2 IndexToWorldPoint(Index index)
            {
                // Column i maps to x and row j maps downward to negative y; for (0,0) on 9x9:
                // (0,0) + (0.3825, -0.3825) - (3.4425, -3.4425) = (-3.06, 3.06).
                return new Vector2(index.i * quadSize, -index.j * quadSize) + quadOffset - worldOffset;
            }

            public Index WorldPointToIndex(Vector2 point)
            {
                // This inverts IndexToWorldPoint: undoing worldOffset and truncating the division
                // picks the containing cell, so (-3.06, 3.06) becomes (0.3825, -0.3825), which
                // gives index (0, 0).
                point += worldOffset;
                return new Index { i = (int)(point.x / quadSize), j = -(int)(point.y / quadSize) };
            }

            public void TestBtnClick()
            {
                algorithm.CheckNew();
                RefreshGr();
            }

            private void OnDestroyElement(int itr)
            {               

            }    

            float GetMoveTime(Vector2 from, Vector2 to)
            {
                // Duration grows with distance: one cell (0.765) takes about 0.153 s, and two
                // cells take about 0.306 s.
                float timePerUnit = 0.2f;
                return Vector2.Distance(from, to) * timePerUnit;
            }

             private void OnSwapElement(int itrFrom, int itrTo)
            {
                // The field types are already swapped, so refreshing first lets each Element slide
                // from the other cell's spot into its own while showing its new content.
                RefreshGr();
                // Swaps use a fixed duration, unlike falls, whose time depends on distance.
                float time = 0.2f;
                GameObject go = elems[itrTo].gameObject;
                EffectProc fx = FxManager.GetEffectProc(go);
                fx.AddEffect(new FxMove(go, time)
                {
                    from = IndexToWorldPoint(field.ItrToIndex(itrFrom)),
                    to = IndexToWorldPoint(field.ItrToIndex(itrTo)),
                    isLocal = true
                });
                fx.UpdateEffects(0);
                effects.Add(fx);

                go = elems[itrFrom].gameObject;
                fx = FxManager.GetEffectProc(go);                
                fx.AddEffect(new FxMove(go, time)
                {
                    from = IndexToWorldPoint(field.ItrToIndex(itrTo)),
                    to = IndexToWorldPoint(field.ItrToIndex(itrFrom)),
                    isLocal = true
                });
                fx.UpdateEffects(0);
                effects.Add(fx);
            }
            /// <summary>
            /// Holds the column of the last spawned element and how many rows above the top it has
            /// used; an i of -1 means none yet.
            /// </summary>
            Index newIndex = new Index { i = -1 };
            private void OnNewElement(int itr)
            {
                Index idx = field.ItrToIndex(itr);
                // A new column restarts stacking; consecutive spawns in one column get start rows
                // -1, -2, -3 and so on, so they queue above the field and fall in.
                if (newIndex.i != idx.i)
                {
                    newIndex.i = idx.i;
                    newIndex.j = 0;
                }               
                idx.j = --newIndex.j;
                Vector2 from = IndexToWorldPoint(idx); 
                // Recomputed because idx was overwritten with the start row above the field.
                Vector2 to = IndexToWorldPoint(field.ItrToIndex(itr));
                FallElentFx(itr, from, to);
            }
            void FallElentFx(int itr, Vector2 from, Vector2 to)
            {
                // The Element at the destination is animated, since after the refresh it displays
                // the type that arrived there.
                GameObject go = elems[itr].gameObject;
                EffectProc fx = FxManager.GetEffectProc(go);
                fx.AddEffect(new FxMove(go, GetMoveTime(from, to))
                {
                    from = from,
                    to = to,
                    isLocal = true
                });
                fx.UpdateEffects(0);
                effects.Add(fx);
            }
            private void OnFallElement(int itrFrom, int itrTo)
            {
                Vector2 from = IndexToWorldPoint(field.ItrToIndex(itrFrom));
                Vector2 to = IndexToWorldPoint(field.ItrToIndex(itrTo));
                FallElentFx(itrTo, from, to);
            }

}
}
