using System;

namespace Match3
{
    /// <summary>
    /// An action that holds the turn open (Match3Logic.AddAction) until it is marked complete.
    /// </summary>
    public class CompleteAction
    {
        Action _onComplete;
        bool _isComplete;

        public bool isComplete
        {
            get { return _isComplete; }
            set
            {
                _isComplete = value;
                if (_isComplete && _onComplete != null)
                    _onComplete();
            }
        }

        public CompleteAction(Action onComplete)
        {
            _onComplete = onComplete;
        }
    }
}
