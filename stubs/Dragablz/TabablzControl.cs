// Stand-in for Dragablz.TabablzControl and its closing callback: a tab control whose CloseItemCommand (sent from an
// item, e.g. a close button in the tab header) asks ClosingItemCallback first and removes the item unless it cancels.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dragablz
{
    public delegate void ItemActionCallback(ItemActionCallbackArgs<TabablzControl> args);

    public class ItemActionCallbackArgs<TOwner> where TOwner : FrameworkElement
    {
        public ItemActionCallbackArgs(TOwner owner, DragablzItem dragablzItem)
        {
            Owner = owner;
            DragablzItem = dragablzItem;
        }

        public TOwner Owner { get; }
        public DragablzItem DragablzItem { get; }
        public bool IsCancelled { get; private set; }

        public void Cancel()
        {
            IsCancelled = true;
        }
    }

    /// <summary>
    /// DragablzItem derives from TabItem in this stub, while in Dragablz it derives from
    /// ContentControl.
    /// </summary>
    public class DragablzItem : TabItem
    {
    }

    /// <summary>
    /// Only closing an item through CloseItemCommand is imitated; the dragging, tearing out and
    /// reordering of the Dragablz control do not exist here.
    /// </summary>
    public class TabablzControl : TabControl
    {
        public static readonly RoutedCommand CloseItemCommand = new RoutedCommand(nameof(CloseItemCommand), typeof(TabablzControl));

        public static readonly DependencyProperty ClosingItemCallbackProperty = DependencyProperty.Register(nameof(ClosingItemCallback),
            typeof(ItemActionCallback), typeof(TabablzControl));

        public TabablzControl()
        {
            CommandBindings.Add(new CommandBinding(CloseItemCommand, (s, e) => CloseItem(e.Parameter ?? e.OriginalSource)));
        }

        public ItemActionCallback ClosingItemCallback
        {
            get => (ItemActionCallback)GetValue(ClosingItemCallbackProperty);
            set => SetValue(ClosingItemCallbackProperty, value);
        }

        protected override DependencyObject GetContainerForItemOverride() => new DragablzItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is DragablzItem;

        private void CloseItem(object source)
        {
            var container = source as DragablzItem ?? ItemContainerGenerator.ContainerFromItem(source) as DragablzItem
                ?? ItemsControl.ContainerFromElement(this, source as DependencyObject) as DragablzItem;
            if (container == null)
                return;
            var args = new ItemActionCallbackArgs<TabablzControl>(this, container);
            ClosingItemCallback?.Invoke(args);
            if (args.IsCancelled)
                return;
            object item = ItemContainerGenerator.ItemFromContainer(container);
            if (ItemsSource is IList list)
                list.Remove(item);
            else
                Items.Remove(item);
        }
    }
}
