/*
 * Forwards Android data-set notifications to C# delegates, so that each callback runs the base
 * handler first and then its matching action.
 */
using System;
using Android.Database;

namespace Me.Dordavan
{
    internal sealed class MyDataSetObserver: DataSetObserver
    {
        readonly Action _onChangedAction;
        readonly Action _onInvalidatedAction;

        public MyDataSetObserver(Action onChangedAction, Action onInvalidatedAction)
        {
            _onChangedAction = onChangedAction;
            _onInvalidatedAction = onInvalidatedAction;
        }

        public override void OnChanged()
        {
            base.OnChanged();
            // A null action is allowed, and the notification then reaches only the base handler.
            _onChangedAction?.Invoke();
        }

        public override void OnInvalidated()
        {
            base.OnInvalidated();
            _onInvalidatedAction?.Invoke();
        }
    }
}
