// Stands in for System.Windows.Interactivity's TriggerAction, TriggerAction<T> and TriggerActionCollection (Blend SDK):
// the actions a trigger runs, each knowing the element the trigger is attached to.
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    public abstract class TriggerAction : Freezable
    {
        internal DependencyObject Target { get; set; }

        internal void CallInvoke(object parameter) => Invoke(parameter);

        protected abstract void Invoke(object parameter);

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        /// <summary>
        /// A target of another type gives null here, whereas the Blend SDK refuses to attach such
        /// an action and throws.
        /// </summary>
        protected T AssociatedObject => Target as T;
    }

    public sealed class TriggerActionCollection : FreezableCollection<TriggerAction>
    {
        private DependencyObject _associatedObject;

        internal TriggerActionCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (TriggerAction action in e.NewItems)
                        action.Target = _associatedObject;
            };
        }

        internal void Attach(DependencyObject obj)
        {
            _associatedObject = obj;
            foreach (var action in this)
                action.Target = obj;
        }

        protected override Freezable CreateInstanceCore() => new TriggerActionCollection();
    }
}
