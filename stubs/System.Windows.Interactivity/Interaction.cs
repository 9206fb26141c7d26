// Stands in for System.Windows.Interactivity's Interaction (Blend SDK): the attached Interaction.Triggers list. The list
// is kept as a property value of the element, so bindings inside the triggers see the element's DataContext.
using System.Collections.Specialized;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction));

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection(obj);
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }

    public sealed class TriggerCollection : FreezableCollection<TriggerBase>
    {
        private readonly DependencyObject _associatedObject;

        internal TriggerCollection(DependencyObject associatedObject)
        {
            _associatedObject = associatedObject;
            ((INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                // Only triggers added to the list get attached here; a removed trigger stays
                // attached, unlike the Blend SDK collection, which detaches items on removal.
                if (e.NewItems != null && _associatedObject != null)
                    foreach (TriggerBase trigger in e.NewItems)
                        trigger.Attach(_associatedObject);
            };
        }

        protected override Freezable CreateInstanceCore() => new TriggerCollection(null);
    }
}
