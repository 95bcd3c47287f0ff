// A small working replacement for Telerik's RadTreeView and its drag-drop: only what src/ and its XAML use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;

namespace Telerik.Windows
{
    public class RoutedEvent
    {
    }
}

namespace Telerik.Windows.Controls
{
    public enum DropPosition
    {
        Before,
        Inside,
        After
    }

    /// <summary>
    /// This stub's event arguments carry no data, unlike Telerik's, which name the dragged items
    /// and the drop target.
    /// </summary>
    public class RadTreeViewDragEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Binds an item's children; its TextBlock shows the header.
    /// </summary>
    public class HierarchicalDataTemplate : UIElement
    {
        public object ItemsSource { get; set; }
    }

    /// <summary>
    /// The container of Item, which List holds.
    /// </summary>
    public class RadTreeViewItem : UIElement
    {
        public RadTreeViewItem ParentItem => this.Parent as RadTreeViewItem;

        public object Item { get; set; }

        public IList List { get; set; }

        public string Header { get; set; }

        public DropPosition DropPosition { get; set; }
    }

    public class RadTreeView : UIElement
    {
        private readonly List<Delegate> dropQueryHandlers = new List<Delegate>();

        private object itemsSource;

        public event EventHandler<RadTreeViewDragEventArgs> PreviewDragStarted;

        public object ItemsSource
        {
            get => Binding.Read(this.itemsSource, this.DataContext);
            set => this.itemsSource = value;
        }

        public HierarchicalDataTemplate ItemTemplate { get; set; }

        public bool IsDragDropEnabled { get; set; }

        /// <summary>
        /// The items, made anew from the data at each read.
        /// </summary>
        public override IEnumerable<UIElement> Elements => this.Realize(this, this.ItemsSource);

        /// <summary>
        /// The tree handles each drop query itself, so only handlers of handled events run.
        /// </summary>
        public void AddHandler(RoutedEvent routedEvent, Delegate handler, bool handledEventsToo)
        {
            // Handlers for any other event, or added with handledEventsToo false, are dropped in
            // this stub, whereas Silverlight's AddHandler registers every one of them.
            if (routedEvent == RadDragAndDropManager.DropQueryEvent && handledEventsToo)
            {
                this.dropQueryHandlers.Add(handler);
            }
        }

        /// <summary>
        /// Drags one item onto another as the mouse would; the drop query decides whether the data moves.
        /// </summary>
        public void Drag(string source, string destination, DropPosition position)
        {
            var items = this.Descendants().OfType<RadTreeViewItem>().ToList();
            var sourceItem = items.First(i => i.Header == source);
            var destinationItem = items.First(i => i.Header == destination);
            this.PreviewDragStarted?.Invoke(this, new RadTreeViewDragEventArgs());
            destinationItem.DropPosition = position;
            var possible = !sourceItem.Descendants().Prepend(sourceItem).Contains(destinationItem);
            var status = possible ? DragStatus.DropPossible : DragStatus.DropImpossible;
            var e = new DragDropQueryEventArgs { QueryResult = possible, Options = new DragDropOptions { Status = status, Source = sourceItem, Destination = destinationItem } };
            this.dropQueryHandlers.ForEach(h => h.DynamicInvoke(this, e));

            if (e.QueryResult == true)
            {
                sourceItem.List.Remove(sourceItem.Item);
                var inside = destinationItem.DropPosition == DropPosition.Inside;
                var list = inside ? (IList)Binding.Read(this.ItemTemplate.ItemsSource, destinationItem.Item) : destinationItem.List;
                list.Insert(inside ? list.Count : list.IndexOf(destinationItem.Item) + (destinationItem.DropPosition == DropPosition.After ? 1 : 0), sourceItem.Item);
            }
        }

        private IEnumerable<RadTreeViewItem> Realize(UIElement parent, object data)
        {
            foreach (var item in (IEnumerable)data ?? new object[0])
            {
                var container = new RadTreeViewItem { Parent = parent, Item = item, List = (IList)data };
                container.Header = Convert.ToString(Binding.Read(((TextBlock)this.ItemTemplate.Children[0]).Text, item));
                container.Children.AddRange(this.Realize(container, Binding.Read(this.ItemTemplate.ItemsSource, item)));
                yield return container;
            }
        }
    }
}

namespace Telerik.Windows.Controls.DragDrop
{
    public enum DragStatus
    {
        DropPossible,
        DropImpossible
    }

    public static class RadDragAndDropManager
    {
        public static readonly RoutedEvent DropQueryEvent = new RoutedEvent();
    }

    public class DragDropOptions
    {
        public DragStatus Status { get; set; }

        public object Source { get; set; }

        public object Destination { get; set; }
    }

    public class DragDropQueryEventArgs : EventArgs
    {
        public DragDropOptions Options { get; set; }

        public bool? QueryResult { get; set; }
    }
}
