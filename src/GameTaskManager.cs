/*
 * Manages an inspector-configured list of tasks plus one synthetic per-level task. A task becomes
 * available at needLevel and completes either by passing a level or level range, or by reaching
 * needValue on a GameStatistic stat; range tasks with canFail can fail through GameSave.
 * GetTaskList filters tasks, drops social tasks until the login stat is positive, may append the
 * current-level task, sorts by level plus order, and then may swap one range task with a
 * current-level task. Reward-received flags and the notify flag persist in GameSave, and
 * RefreshTaskEvent tells listeners to redraw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameTaskManager : MonoBehaviour {
  /// <summary>
  /// Starts with an empty handler so it can be invoked without a null check.
  /// </summary>
  public event Action RefreshTaskEvent = ()=>{};
  /// <summary>
  /// Searches the scene on first use and again whenever the cached reference compares equal to
  /// null.
  /// </summary>
  public static GameTaskManager inst {
    get {
      if (_inst == null) {
        _inst = FindObjectOfType<GameTaskManager>();
      }
      return _inst;
    }
  }

  static GameTaskManager _inst = null;

  [System.Serializable]
  public class TaskData {
    public string name;
    public Sprite icon;
    public string descr;

    public TaskAction action;

    /// <summary>
    /// Fields left at -1 are unset: level -1 is not a level task, needValue -1 is not a stat task,
    /// and needLevel -1 passes every level check.
    /// </summary>
    public int level = -1;
    public int levelEnd = -1;
    public int needLevel = -1;

    public string statName;
    public int needValue = -1;

    public RewardType rewardType;
    public int rewardNum;
    [HideInInspector]
    public bool isReceived;


    public bool canFail;

    public bool unique { get; set; }
    public bool isComplete { get; private set; }
    public bool isFail {
      get {
        // Only range tasks marked canFail can fail; GameSave decides whether the level range
        // failed.
        return canFail && isRangeTask ? GameSave.inst.IsFailLevelRange(level, levelEnd) : false;
      }
    }

    public bool isRangeTask {
      get {
        // For example, level 4 with levelEnd 6 is a range task; the default levelEnd of -1 never
        // is.
        return levelEnd > level;
      }
    }

    public int order;

    public int orderValue {
      // Sort key: level 5 with order 2 gives 7 and sorts before level 8 with order 0.
      get { return level + order; }
    }

    public int curValue {
      get { return (int)GameStatistic.inst.GetStatValue(statName); }
    }

    public int leftValue {
      get {
        // For example, needValue 10 with curValue 7 leaves 3; non-stat tasks and reached goals
        // give 0.
        return isStatTask && needValue > curValue ? needValue - curValue : 0;
      }
    }

    public int levelComplete {
      get {
        return isRangeTask ? levelEnd : level;
      }
    }

    public bool IsRangeLevel(int currLevel) {
      // Both bounds are inclusive: a 4 to 6 range matches levels 4, 5 and 6.
      return isRangeTask && level <= currLevel && !(currLevel > levelEnd);
    }

    /// <summary>
    /// Also stores the result in isComplete. Level task 3 completes at level 4, and range 4 to 6
    /// completes at 7. Below needLevel the result is always false.
    /// </summary>
    public bool ChekComplete(int currLevel) {
      isComplete = false;
      if (needLevel <= currLevel) {
        if (isLevelTask) {
          isComplete = currLevel > levelComplete;
        } else {
          isComplete = IsCompletedByStat();
        }
      }
      return isComplete;
    }

    public bool canReceive {
      get {
        return isComplete && !isReceived;
      }
    }


    public bool isStatTask {
      get {
        return needValue >= 0 && !string.IsNullOrEmpty(statName);
      }
    }

    public bool isReward {
      get {
        return rewardType != RewardType.None;
      }
    }

    public bool isLevelTask {
      get {
        return level >= 0;
      }
    }

    public bool IsCompletedByLevel(int currentLevel) {
      // True only on the exact level after completion, e.g. range 4 to 6 only at level 7, so
      // OnNewLevel finds the task that was just finished.
      return isLevelTask && !isFail && levelComplete + 1 == currentLevel;
    }

    public bool IsCompletedByStat() {
      return isStatTask && curValue >= needValue;
    }

    public bool IsValidLevel(int currentLevel) {
      return currentLevel >= needLevel;
    }

    public bool IsValid(int currentLevel) {
      if (!IsValidLevel(currentLevel)) {
        return false;
      }
      if (isFail) {
        return false;
      }
      // A completed task stays listed while it has an unclaimed reward, so that reward can still
      // be taken; ChekComplete also refreshes isComplete here.
      if (ChekComplete(currentLevel) && !(isReward && !isReceived)) {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Ignores failure and rewards, listing only tasks at or after needLevel that are not yet
    /// complete.
    /// </summary>
    public bool EditorIsValid(int currentLevel) {
      if (needLevel > currentLevel) {
        return false;
      }
      return !ChekComplete(currentLevel);
    }

    public void Load() {
      if (isReward) {
        // The flag key is "GT_" + name + "_r"; isComplete is cleared until the next ChekComplete.
        isReceived = GameSave.GetData("GT_" + name + "_r", false);
      }
      isComplete = false;
    }

    public void Save() {
      if (isReward) {
        GameSave.SetData("GT_" + name + "_r", isReceived);
      }
    }
  }

  /// <summary>
  /// Awake sets this back to true, overriding the serialized value.
  /// </summary>
  [SerializeField]
  bool _canLoad = true;

  [SerializeField]
  List<TaskData> _listTask = new List<TaskData>();

  /// <summary>
  /// A single shared instance: each CheckCurrLevelTask call overwrites its levels, so earlier
  /// returned lists hold the same changed object.
  /// </summary>
  [SerializeField]
  TaskData _levelTask = new TaskData();

  public bool HaveCompleteTask(int level) {
    foreach (TaskData task in _listTask) {
      // Counts a task only if it is complete, not failed, and its reward is not yet taken.
      if (task.isReward && !task.isReceived && task.ChekComplete(level) && !task.isFail) {
        return true;
      }
    }
    return false;
  }

  public bool HaveNewTask(int level) {
    foreach (TaskData task in _listTask) {
      if (task.needLevel == level) {
        return true;
      }
    }
    return false;
  }

  void Awake() {
    _canLoad = true;
  }

  void Start() {
    RefreshTaskEvent();
    // Recomputes only when the stored flag is false; a stored true stays until RefreshNotify runs.
    if (!isNotify) {
      RefreshNotify();
    }
  }

  public void Load() {
    if (_canLoad) {
      foreach (TaskData task in _listTask) {
        task.Load();
      }
    }
    RefreshTaskEvent();
  }

  public void Save() {
    foreach (TaskData task in _listTask) {
      task.Save();
    }
  }

  public void RefreshNotify() {
    Debug.Log("GameTaskManager.RefreshNotify");
    int currentLevel = GameSave.inst.currentLevel;
    isNotify = HaveCompleteTask(currentLevel);
    RefreshTaskEvent();
  }

  /// <summary>
  /// Stored in GameSave under "NotifyTasks", so it persists beyond this component.
  /// </summary>
  public bool isNotify {
    get {
      return GameSave.GetData("NotifyTasks", false);
    } private set {
      GameSave.SetData("NotifyTasks", value);
    }
  }

  public TaskData taskComplete {
    get;
    set;
  }

  /// <summary>
  /// Takes the first task in list order that completed exactly at this level; otherwise
  /// taskComplete keeps its old value.
  /// </summary>
  public void OnNewLevel(int newLevel) {
    foreach (TaskData task in _listTask) {
      if (task.IsCompletedByLevel(newLevel)) {
        taskComplete = task;
        break;
      }
    }
    // Can only raise the flag here; RefreshNotify is what can clear it.
    isNotify = isNotify || HaveCompleteTask(newLevel) || HaveNewTask(newLevel);
  }

  public void ReciveReward(TaskData taskData) {
    // Marks the task received and saves it before RefreshNotify, so HaveCompleteTask no longer
    // counts it.
    taskData.isReceived = true;
    taskData.Save();
    RefreshNotify();
    GameAnalytics.SendTakeTaskReward(GameSave.inst.currentLevel, taskData.rewardType.ToString(), taskData.name, taskData.level, GameSave.inst.numPrem);
    RewardData.AcceptReward(taskData.rewardType, taskData.rewardNum);
  }

#region EDITOR 


  public enum TaskAction {
    None,
    Roulette,
    Chest,
    FBLogin,
    FBInvite,
    FBShare,
    VKShare,
  }

  public List<TaskData> EditorGetTaskList(int currLevel) {
    List<TaskData> resList = new List<TaskData>();
    foreach (TaskData task in _listTask) {
      if (task.EditorIsValid(currLevel)) {
        resList.Add(task);
      }
    }
    CheckCurrLevelTask(resList, currLevel);
    resList.Sort(_SortTasks);
    CheckRangeTask(resList, currLevel);
    return resList;
  }
#endregion
  void CheckCurrLevelTask(List<TaskData> list, int currLevel) {
    // Past the last level, no synthetic level task is added.
    if (currLevel >= LevelManager.inst.countLevels) {
      return;
    }
    bool findCurrLevelTask = true;
    foreach (TaskData task in list) {
      // Any pending level task at or below the current level suppresses the synthetic one;
      // isComplete here comes from the ChekComplete run during filtering.
      if (task.isLevelTask && !task.isComplete && task.level <= currLevel) {
        findCurrLevelTask = false;
        break;
      }
    }
    if (findCurrLevelTask) {
      // For example, at level 5 the synthetic task gets needLevel and level 5, and it completes at
      // level 6.
      _levelTask.needLevel = currLevel;
      _levelTask.level = currLevel;
      _levelTask.unique = true;
      list.Add(_levelTask);
    }
  }

  public List<TaskData> GetTaskList(int currLevel) {
    List<TaskData> resList = new List<TaskData>();
    foreach (TaskData task in _listTask) {
      if (task.IsValid(currLevel)) {
        resList.Add(task);
      }
    }
    CheckValidSocialTask(resList);
    CheckCurrLevelTask(resList, currLevel);
    resList.Sort(_SortTasks);
    CheckRangeTask(resList, currLevel);
    return resList;
  }

  public TaskData GetTaskByName(string taskName, List<TaskData> list) {
    foreach (TaskData item in list) {
      if (item.name == taskName) {
        return item;
      }
    }
    return null;
  }

  void CheckValidSocialTask(List<TaskData> list) {
    TaskData login = GetTaskByName("FBLogin", list);
    TaskData inv = GetTaskByName("FBInvite", list);
    TaskData post = GetTaskByName("FBShare", list);
    TaskData vkPost = GetTaskByName("VKShare", list);
    if (login != null) {
      // Only applies while the login task is itself in the list; a zero or negative login stat
      // removes the invite and share tasks.
      if (GameStatistic.inst.GetStatValue(login.statName) <= 0) {
        if (inv != null) {
          list.Remove(inv);
        }
        if (post != null) {
          list.Remove(post);
        }
        if (vkPost != null) {
          list.Remove(vkPost);
        }
      }
    }
  }

  void CheckRangeTask(List<TaskData> list, int currLevel) {
    if (list.Count < 2) {
      return;
    }
    // Finds the first range task covering the current level. If the next entry is the level task
    // for this level, the two swap so the level task comes first. Either way it stops after that
    // first match.
    for (int i = 0; i < list.Count - 1; i++) {
      TaskData taskItem = list[i];
      if (taskItem.IsRangeLevel(currLevel)) {
        
        TaskData nextItem = list[i + 1];
        if (nextItem.isLevelTask && nextItem.level == currLevel) {
          
          list[i] = nextItem;
          list[i + 1] = taskItem;
        }
        return;
      }
    }
  }

  static int _SortTasks(TaskData x, TaskData y) {
    // Ascending orderValue; List.Sort is not stable, so tasks with equal keys may come out in any
    // order.
    return x.orderValue.CompareTo(y.orderValue);
  }
}
