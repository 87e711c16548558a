/*
 * Level editor that changes the GameField on the same object and writes it back to the level
 * LevelManager has selected. Each OnSelect handler writes all five selection fields, which picks
 * one editing tool. OnMouseDown then applies that tool to the cell under the cursor: it marks the
 * cell special, toggles a bonus, places a bug, or sets the jewel type and flag. ResetField
 * disables the GameField component, clears it and reloads the selected level. Save turns every
 * cell into joined strings before calling LevelManager.SaveLevel. The static inst is set in Start
 * and cleared in OnDestroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Match3;
using UnityEngine.UI;

public class EditorField : MonoBehaviour
{
    public GameField gf;
    public static EditorField inst { get; private set; }

    /// <summary>
    /// Current editing tool. -1 or None marks an unused slot, and OnMouseDown tests special, bonus
    /// and bug in that order before using the jewel type and flag.
    /// </summary>
    CellFlag selectFlag;
    bool selectSpecial = false;
    int selectJewelType = -1;
    int selectBugType = -1;
    BonusType selectBonusType = BonusType.None;

    public Text numLevelLabel;

    void Start()
    {
        inst = this;

        gf = GetComponent<GameField>();

        // Jewel type 0 is the tool selected when the editor opens, before any OnSelect call.
        selectJewelType = 0;

        ResetField();
    }

    public void OnDestroy()
    {
        inst = null;
    }

    public void OnSelectJewel(int jewelType)
    {
        selectSpecial = false;
        selectJewelType = jewelType;
        selectFlag = CellFlag.None;
        selectBugType = -1;
        selectBonusType = BonusType.None;
    }

    public void OnSelectBug(int jewelType)
    {
        selectSpecial = false;
        selectJewelType = -1;
        selectFlag = CellFlag.None;
        selectBugType = jewelType;
        selectBonusType = BonusType.None;
    }

    public void OnDelSelect()
    {
        selectSpecial = false;
        selectJewelType = -1;
        selectFlag = CellFlag.None;
        selectBugType = -1;
        selectBonusType = BonusType.None;
    }

    /// <summary>
    /// The integer is cast straight to CellFlag, so UI callers pass the enum's numeric value.
    /// </summary>
    public void OnSelectFlag(int flag)
    {
        selectSpecial = false;
        selectJewelType = -1;
        selectFlag = (CellFlag)flag;
        selectBugType = -1;
        selectBonusType = BonusType.None;
    }

    public void OnSelectSpecial()
    {
        selectSpecial = true;
        selectJewelType = -1;
        selectFlag = CellFlag.None;
        selectBugType = -1;
        selectBonusType = BonusType.None;
    }

    public void OnSelectBonus(int bonusType)
    {
        selectSpecial = false;
        selectJewelType = -1;
        selectFlag = CellFlag.None;
        selectBugType = -1;
        selectBonusType = (BonusType)bonusType;
    }

    public void OnClearDown()
    {
        gf.ClearField();
    }

    /// <summary>
    /// Clicks outside the grid are ignored. The special, bonus and bug branches each return early,
    /// so the jewel and flag branch runs only when none of those tools is selected.
    /// </summary>
    public void OnMouseDown()
    {
        Index index = gf.WorldPointToIndex(gf.GetMousePosition());
        if (gf.field.IsValidIndex(index) == false) return;

        if(selectSpecial)
        {
            int itr = gf.field.IndexToItr(index);
            GetComponent<SpecialController>().SetSpecial(itr, true);
            return;
        }

        if(selectBonusType != BonusType.None)
        {
            int itr = gf.field.IndexToItr(index);
            var j = gf.GetJewel(itr);
            // Clicking with the same bonus already on the jewel removes it. The bonus is cleared,
            // Release is called, and the saved world position is written back so the jewel stays
            // where it was. Any other jewel is turned into the chosen bonus.
            if(j.bonusType == selectBonusType)
            {
                Vector3 pos = j.transform.position;
                j.bonusType = BonusType.None;
                j.Release();
                j.transform.position = pos;
            }
            else
            {
                gf.m3Logic.TurnJewelInBonus(itr, selectBonusType, false);
            }
            return;
        }

        if(selectBugType != -1)
        {
            CreateBug();
            gf.analize.Analize();
            return;
        }

        // Jewel type and flag are written only while the GameField component is disabled, which
        // ResetField arranges.
        if (gf.enabled == false)
        {
            gf.EditorSetData(selectJewelType, selectFlag);
        }

        UISettingLevelPanel.inst.RefreshTickChance();
        gf.analize.Analize();
    }

    /// <summary>
    /// Replaces whatever is in the cell under the mouse with a new bug of selectBugType, placed at
    /// that cell's position. The index is recomputed from the mouse position.
    /// </summary>
    private void CreateBug()
    {
        Vector2 pos = gf.GetMousePosition();
        Index index = gf.WorldPointToIndex(pos);
        int itr = gf.field.IndexToItr(index);
        gf.ClearFieldCell(itr);
        Jewel j = GetComponent<LadybugController>().CreateBug(selectBugType);
        gf.SetJewel(itr, j);
        j.transform.localPosition = gf.IndexToWorldPoint(index);
    }

    /// <summary>
    /// The analysis is reset before LoadLevel. Afterwards the label shows the selected index plus
    /// one, so index 4 reads 5, and the settings panel and every UIElemCount in the scene are
    /// refreshed.
    /// </summary>
    public void ResetField()
    {
        gf.enabled = false;
        gf.ClearField();
        gf.analize.Reset();
        gf.LoadLevel();
        numLevelLabel.text = (LevelManager.inst.selectLevel + 1).ToString();
        UISettingLevelPanel.inst.SetSettings();

        UIElemCount[] elems = GameObject.FindObjectsOfType<UIElemCount>();
        foreach(var e in elems)
        {
            e.Refresh();
        }
    }

    public void PlayGame()
    {
        Save();
        SceneManager.LoadSceneAsync("Game");
    }

    /// <summary>
    /// Fills empty cells using the chances from the settings panel. When no cell is empty, every
    /// jewel is removed first, so pressing it on a full board regenerates the whole board.
    /// </summary>
    public void FillField()
    {
        UISettingLevelPanel.inst.ApplySettings();
        gf.RefreshChanceByLevel();

        bool anyEmpty = false;
        for (int i = 0; i < gf.field.numCells; i++)
        {
            if (gf.field.IsEmpty(i))
            {
                anyEmpty = true;
                break;
            }
                
        }

        if (!anyEmpty)
        {
            for (int i = 0; i < gf.field.numCells; i++)
                gf.RemoveJewel(i);
        }

        gf.FillEmptyCells();
        gf.analize.Analize();
        UISettingLevelPanel.inst.RefreshTickChance();
    }

    public void ClearSave()
    {
        GameSave.inst.ResetSave();
    }

    public void GotoMap()
    {
        ProcessDelay.Clear();
        SceneManager.LoadScene("Map");
    }

    public void StartBot()
    {
        ProcessDelay.Clear();
        Save();
        SceneManager.LoadScene("Bot");
    }

    /// <summary>
    /// Types are stored shifted by one, so an empty cell of type -1 is written as 0 and type 2 as
    /// 3. Flags are written as their integer values. Bonuses become index:name pairs joined by
    /// semicolons, and Super bonuses are skipped. Panel settings are applied before SaveLevel so
    /// they are persisted together with the field.
    /// </summary>
    public void Save()
    {
        LevelManager.LevelData curLevel = LevelManager.inst.selectLevelData;

        curLevel.field.cols = gf.field.cols;
        curLevel.field.rows = gf.field.rows;

        HashSet<int> typeList = new HashSet<int>();
        string[] ts = new string[gf.field.numCells];
        string[] fs = new string[gf.field.numCells];
        List<string> bonuses = new List<string>();
        List<string> specials = new List<string>();
        List<string> bugIndexes = new List<string>();
        for (int i = 0; i < gf.field.numCells; i++)
        {
            var cell = gf.field.GetCell(i);
            ts[i] = (cell.type + 1).ToString();
            fs[i] = ((int)cell.flag).ToString();
            
            // Only cells that hold a jewel (type 0 or above) are checked for special, bug and
            // bonus data.
            if(cell.type >= 0)
            {
                var jwl = gf.GetJewel(i);
                typeList.Add(cell.type);
                if(jwl.isSpecial)
                    specials.Add(i.ToString());

                if (jwl.GetComponent<Bug>() != null)
                    bugIndexes.Add(i.ToString());

                if(jwl.bonusType != BonusType.None && jwl.bonusType != BonusType.Super)
                    bonuses.Add(string.Format("{0}:{1}", i, jwl.bonusType));
            }
        }

        curLevel.field.types = string.Join(" ", ts);
        curLevel.field.flags = string.Join(" ", fs);
        curLevel.field.bonuses = string.Join(";", bonuses.ToArray());
        curLevel.field.specials = string.Join(" ", specials.ToArray());
        curLevel.bugs.indexes = string.Join(" ", bugIndexes.ToArray());

        UISettingLevelPanel.inst.ApplySettings();

        LevelManager.inst.SaveLevel(curLevel.index);
    }

    /// <summary>
    /// Text that is not an integer is ignored. After a move, the label shows the newly selected
    /// index plus one.
    /// </summary>
    public void SubmitMoveLevel(InputField input)
    {
        int value = -1;
        if (int.TryParse(input.text, out value))
        {
            LevelManager.inst.MoveToSelectLevel(value);
            numLevelLabel.text = (LevelManager.inst.selectLevel + 1).ToString();
        }
    }

    /// <summary>
    /// Steps the selected level index by one. ResetField must follow so that the field and the
    /// label match the new index.
    /// </summary>
    public void EditNextLevel()
    {
        LevelManager.inst.selectLevel += 1;
        ResetField();
    }

    public void EditPrevLevel()
    {
        LevelManager.inst.selectLevel -= 1;
        ResetField();
    }
}
