/*
 * Lists the tasks for a level by reusing the child rows of Container. On show it refreshes
 * GameTaskManager's notification state, notifies TutorialMan, and builds rows for the current
 * level. On hide, unless canNexLevelFx was cleared, a pending completed task is cleared and the
 * map checks for a new level. Editor inputs rebuild the list for a typed 1-based level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGameTaskPanel : UIBasePanel
{
    public Transform Container;

    public static UIGameTaskPanel inst { get; private set; }
    /// <summary>
    /// Reset to true on every show; a row clears it to skip the new-level check on hide.
    /// </summary>
    public static bool canNexLevelFx = true;

    [Header("Is Editor")]
    [SerializeField] InputField editorInputLevel; // donotremove
    

    protected override void Awake()
    {
        base.Awake();
        inst = this;
    }

    public void GenerateTaskItems(int currentLevel)
    {
        _GenerateTaskItems(GameTaskManager.inst.GetTaskList(currentLevel));
    }

    /// <summary>
    /// Child 0 of Container is not a row, so rows are children 1..n. The first UIGameTaskItem
    /// found, inactive ones included, is the template cloned when more rows are needed. Spare rows
    /// are deactivated, not destroyed: with 3 rows and 5 tasks two clones are appended, and with 5
    /// rows and 2 tasks rows 3–5 are hidden.
    /// </summary>
    void _GenerateTaskItems(List<GameTaskManager.TaskData> listTask)
    {
        var listTaskCount = listTask.Count;
        var itemsCount = Container.childCount - 1;

        var item = Container.GetComponentInChildren<UIGameTaskItem>(true); // first item pattern
        for (int i = 0, count = Mathf.Max(itemsCount, listTaskCount); i < count; ++i)
        {
            if (i >= itemsCount) { Instantiate(item, Container, false); }
            Transform tr = Container.GetChild(i + 1);
            tr.gameObject.SetActive(i < listTaskCount);

            if (i < listTaskCount)
            {
                var info = listTask[i];
                var taskItem = tr.GetComponent<UIGameTaskItem>();
                if (taskItem)
                {
                    taskItem.Init(info);
                }

                // The task that has just completed also plays its completion animation.
                if (info == GameTaskManager.inst.taskComplete)
                {
                    taskItem.CompleteAnim();
                }
            }
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        canNexLevelFx = true;
        if (GameTaskManager.inst) { GameTaskManager.inst.RefreshNotify(); }
        if (TutorialMan.inst) { TutorialMan.inst.Notify(TutorialMan.Event.ShowTasks); }
        GenerateTaskItems(GameSave.inst.currentLevel);
    }

    protected override void OnHide()
    {
        base.OnHide();
        if (canNexLevelFx) { CheckNewLevelByTaskComplete(); }
    }

    public static void CheckNewLevelByTaskComplete()
    {
        // taskComplete is cleared before the map check, so each completed task triggers the check
        // only once.
        if (GameTaskManager.inst.taskComplete != null)
        {
            GameTaskManager.inst.taskComplete = null;
            MapUI.current.CheckNewLevel();
        }
    }

    //------ editor ----------

    public void OnEndIditInputLevel(string text)
    {
        // int.Parse throws on non-numeric text. The input is 1-based and clamped to
        // 1..countLevels, while the task list takes the 0-based level.
        var level = int.Parse(text);
        level = Mathf.Clamp(level, 1, LevelManager.inst.countLevels);
        editorInputLevel.text = level.ToString();
        _GenerateTaskItems(GameTaskManager.inst.EditorGetTaskList(level - 1));
    }

    public void EditorNextLevel() // donotremove
    {
        OnEndIditInputLevel((int.Parse(editorInputLevel.text) + 1).ToString());
    }

    public void EditorPrevLevel() // donotremove
    {
        OnEndIditInputLevel((int.Parse(editorInputLevel.text) - 1).ToString());
    }

    //-------------------------
}
