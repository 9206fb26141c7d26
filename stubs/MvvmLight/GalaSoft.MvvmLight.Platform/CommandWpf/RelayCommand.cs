// Stands in for GalaSoft MvvmLight's CommandWpf.RelayCommand and RelayCommand<T>: CanExecuteChanged rides on
// WPF's CommandManager.RequerySuggested (written from the callers).
using System;
using System.Windows.Input;

namespace GalaSoft.MvvmLight.CommandWpf
{
    public class RelayCommand : Command.RelayCommand
    {
        public RelayCommand(Action execute, bool keepTargetAlive = false) : base(execute, keepTargetAlive) { }

        public RelayCommand(Action execute, Func<bool> canExecute, bool keepTargetAlive = false) : base(execute, canExecute, keepTargetAlive) { }

        /// <summary>
        /// Subscribes every handler to RequerySuggested even when no canExecute was given.
        /// MvvmLight's CommandWpf version hooks it only when canExecute is set.
        /// </summary>
        public override event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public override void RaiseCanExecuteChanged() => CommandManager.InvalidateRequerySuggested();
    }

    public class RelayCommand<T> : Command.RelayCommand<T>
    {
        public RelayCommand(Action<T> execute, bool keepTargetAlive = false) : base(execute, keepTargetAlive) { }

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute, bool keepTargetAlive = false) : base(execute, canExecute, keepTargetAlive) { }

        public override event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public override void RaiseCanExecuteChanged() => CommandManager.InvalidateRequerySuggested();
    }
}
