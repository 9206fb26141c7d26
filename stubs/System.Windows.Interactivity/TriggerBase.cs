// Stands in for System.Windows.Interactivity's TriggerBase and EventTrigger (Blend SDK): a trigger holds actions and
// invokes them; EventTrigger does so when the named event of the element it is attached to is raised.
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    [ContentProperty("Actions")]
    public abstract class TriggerBase : Freezable
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
            "Actions", typeof(TriggerActionCollection), typeof(TriggerBase), new PropertyMetadata());

        protected TriggerBase()
        {
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsPropertyKey.DependencyProperty);

        protected DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject obj)
        {
            AssociatedObject = obj;
            Actions.Attach(obj);
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }

        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions)
                action.CallInvoke(parameter);
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public class EventTrigger : TriggerBase
    {
        /// <summary>
        /// This starts as null, so nothing is hooked until EventName is set, unlike the Blend SDK
        /// EventTrigger, which defaults to Loaded.
        /// </summary>
        private string _eventName;
        private EventInfo _event;
        private Delegate _handler;

        public string EventName
        {
            get => _eventName;
            set
            {
                Unhook();
                _eventName = value;
                Hook();
            }
        }

        protected override void OnAttached() => Hook();

        private void Hook()
        {
            if (AssociatedObject == null || string.IsNullOrEmpty(_eventName))
                return;
            _event = AssociatedObject.GetType().GetEvent(_eventName);
            // If the element has no event by that name, the stub skips it silently, whereas the
            // Blend SDK throws an ArgumentException.
            if (_event == null)
                return;
            var method = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, method);
            _event.AddEventHandler(AssociatedObject, _handler);
        }

        private void Unhook()
        {
            if (_event != null && _handler != null)
                _event.RemoveEventHandler(AssociatedObject, _handler);
            _event = null;
            _handler = null;
        }

        private void OnEvent(object sender, EventArgs e) => InvokeActions(e);
    }
}
