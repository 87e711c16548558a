/*
 * Event of parameterless callbacks whose listeners run in ascending priority. Adding a listener
 * only marks the list unsorted, and sorting happens on the next Invoke or GetAllCallback, so
 * several adds cost a single sort. Callbacks are matched by delegate equality, and the same
 * callback may be added more than once.
 */
using System;
using System.Collections.Generic;

public class PriorityEvent
{
    private class PriorityAction
    {
        public int priority;
        public Action callback;
    }
    private List<PriorityAction> _listeners = new List<PriorityAction>();
    private bool _needSort;

    public void AddListener(Action call, int priority=0)
    {
        _listeners.Add(new PriorityAction { callback = call, priority = priority});
        _needSort = true;
    }

    /// <summary>
    /// Appends the sorted callbacks to the given list, or to a new one when null is passed, so a
    /// caller can reuse a buffer.
    /// </summary>
    public List<Action> GetAllCallback(List<Action> list = null)
    {
        Sort();
        if (list == null)
            list = new List<Action>();
        foreach (var lis in _listeners)
        {
            list.Add(lis.callback);
        }
        return list;
    }
    
    public void Invoke()
    {
        Sort();
        foreach (var lis in _listeners)
        {
            lis.callback.Invoke();
        }
    }

    public bool Contains(Action call)
    {
        return IndexOf(call) >= 0;
    }

    public int IndexOf(Action call)
    {
        for (int i = 0; i < _listeners.Count; i++)
        {
            if (_listeners[i].callback == call)
                return i;
        }
        return -1;
    }

    public void RemoveAllListener()
    {
        _listeners.Clear();
    }

    /// <summary>
    /// Removes only the first matching entry, so a callback added twice remains once.
    /// </summary>
    public void RemoveListener(Action call)
    {
        var idx = IndexOf(call);
        if(idx >= 0)
            _listeners.RemoveAt(idx);
    }

    public void Sort()
    {
        if(_needSort)
        {
            _needSort = false;
            _listeners.Sort(_Sort);
        }
    }

    /// <summary>
    /// Lower values run first, for example -1 before 0 before 5. List.Sort is not stable, so
    /// listeners with equal priority may not keep their insertion order.
    /// </summary>
    private static int _Sort(PriorityAction act1, PriorityAction act2)
    {
        return act1.priority.CompareTo(act2.priority);
    }
}
