// Stands in for GalaSoft MvvmLight's Command.RelayCommand and RelayCommand<T> (written from the callers).
using System;
using System.Windows.Input;

namespace GalaSoft.MvvmLight.Command
{
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        /// <summary>
        /// keepTargetAlive is ignored, so the delegates are always held strongly; MvvmLight holds
        /// them through weak references unless keepTargetAlive is true.
        /// </summary>
        public RelayCommand(Action execute, bool keepTargetAlive = false) : this(execute, null, keepTargetAlive) { }

        public RelayCommand(Action execute, Func<bool> canExecute, bool keepTargetAlive = false)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public virtual event EventHandler CanExecuteChanged;

        public virtual void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public virtual void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute();
        }
    }

    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public RelayCommand(Action<T> execute, bool keepTargetAlive = false) : this(execute, null, keepTargetAlive) { }

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute, bool keepTargetAlive = false)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public virtual event EventHandler CanExecuteChanged;

        public virtual void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(Convert(parameter));

        public virtual void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute(Convert(parameter));
        }

        // XAML passes CommandParameter as a string; bring it to T.
        private static T Convert(object parameter)
        {
            if (parameter == null || parameter is T)
                return parameter == null ? default(T) : (T)parameter;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum)
                return (T)Enum.Parse(type, parameter.ToString());
            if (type == typeof(Guid))
                return (T)(object)Guid.Parse(parameter.ToString());
            return (T)System.Convert.ChangeType(parameter, type);
        }
    }
}
