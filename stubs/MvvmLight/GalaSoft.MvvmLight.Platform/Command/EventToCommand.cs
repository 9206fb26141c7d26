// Stands in for GalaSoft MvvmLight's Command.EventToCommand (written from the XAML that uses it): runs Command when its
// event trigger fires, passing its CommandParameter if set, else the event args if PassEventArgsToCommand.
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.galasoft.ch/mvvmlight", "GalaSoft.MvvmLight.Command")]

namespace GalaSoft.MvvmLight.Command
{
    public class EventToCommand : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(EventToCommand));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(EventToCommand));

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public bool PassEventArgsToCommand { get; set; }

        /// <summary>
        /// Runs even when the element is disabled, unlike MvvmLight, which skips disabled elements
        /// unless AlwaysInvokeCommand is set.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            var arg = CommandParameter ?? (PassEventArgsToCommand ? parameter : null);
            if (Command != null && Command.CanExecute(arg))
                Command.Execute(arg);
        }
    }
}
