/*
 * Shows a tree of search items and limits drag-and-drop in it to reordering items that share a
 * parent. The page takes a view model as its DataContext and hooks a drop-query handler. That
 * handler refuses each drop unless the source and destination are different RadTreeViewItems with
 * the same parent item, and turns an "inside" drop into "after". SearchItem and SearchDefinition
 * alternate to form the tree: each item owns a definition whose SearchItems hold its children, and
 * each child's ParentSearchDef points back to that definition. The view model builds a fixed
 * sample tree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;

namespace TestTreeView1
{
   public partial class MainPage : UserControl
   {
       public MainPage()
       {
           this.InitializeComponent();
       }

       public MainPage(MainPageViewModel viewModel):this()
       {
           this.DataContext = viewModel;
           // Passing true runs OnDropQuery even when another handler has already marked the event
           // handled. Only this constructor registers it; the parameterless one does not.
           this.RadTreeView1.AddHandler(Telerik.Windows.Controls.DragDrop.RadDragAndDropManager.DropQueryEvent, new EventHandler<DragDropQueryEventArgs>(OnDropQuery), true);
       }

       private void OnDropQuery(object sender, DragDropQueryEventArgs e)
       {
           // Only queries the manager already marks as possible and accepted are checked.
           // Resetting the result to false means every early exit below refuses the drop.
           if (e.Options.Status == DragStatus.DropPossible && e.QueryResult == true)
           {
               e.QueryResult = false;

               var destinationItem = e.Options.Destination as RadTreeViewItem;
               var sourceItem = e.Options.Source as RadTreeViewItem;
               if (destinationItem == null || sourceItem == null)
               {
                   // Itemcontainers other than RadTreeViewItem can be used. 
                   // If the destination is not a RadTreeViewItem, drop is impossible.
                   return;
               }

               // For example, dragging ChildC1 onto ChildC3 passes because both have ParentC as
               // parent item, while dragging it onto ChildA1 fails.
               if (destinationItem.ParentItem == sourceItem.ParentItem && destinationItem != sourceItem)
               {
                   // Ensure the destination is a different item and has the same parent item.
                   e.QueryResult = true;
                   // An "inside" drop would nest the source under the destination and change its
                   // parent; "after" keeps it at the same level.
                   if (destinationItem.DropPosition == DropPosition.Inside)
                   {
                       // Ensure the RadTreeViewItem will not be dropped into the destination item.
                       destinationItem.DropPosition = DropPosition.After;
                   }
               }
           }
       }

       private void RadTreeView1_PreviewDragStarted(object sender, RadTreeViewDragEventArgs e)
       {

       }
   }

	public class SearchItem 
	{
		/// <summary>
		/// The new item's own definition points back to it, but its SearchItems stays null until a
		/// caller assigns a collection, as for ParentB.
		/// </summary>
		public SearchItem(string name)
		{
			this.SearchDef = new SearchDefinition() { ParentSearchItem = this };
			this.Name = name;
		}

		/// <summary>
		/// Set by the caller; adding the item to a collection does not set it.
		/// </summary>
		public SearchDefinition ParentSearchDef{get; set;}

		public SearchDefinition SearchDef { get; set; }

		public string Name { get; set; }
	}

	public class SearchDefinition
	{
		public SearchItem ParentSearchItem { get; set; }

		public ObservableCollection<SearchItem> SearchItems { get; set; }
	}

	public class MainPageViewModel: INotifyPropertyChanged
	{
		/// <summary>
		/// Builds four root items. ParentA has two children; ParentC has three, of which ChildC2
		/// has four of its own. Each item's ParentSearchDef is the definition whose collection it
		/// is added to.
		/// </summary>
		public MainPageViewModel()
		{
			this.SearchDef = new SearchDefinition();

			this.SearchDef.SearchItems = new ObservableCollection<SearchItem>();

			var parentA = new SearchItem("ParentA") { ParentSearchDef = this.SearchDef };
			parentA.SearchDef.SearchItems = new ObservableCollection<SearchItem>();
			var childA1 = new SearchItem("ChildA1") { ParentSearchDef = parentA.SearchDef };
			var childA2 = new SearchItem("ChildA2") { ParentSearchDef = parentA.SearchDef };
			parentA.SearchDef.SearchItems.Add(childA1);
			parentA.SearchDef.SearchItems.Add(childA2);

			var parentB = new SearchItem("ParentB") { ParentSearchDef = this.SearchDef };

			var parentC = new SearchItem("ParentC") { ParentSearchDef = this.SearchDef};
			parentC.SearchDef.SearchItems = new ObservableCollection<SearchItem>();
			var childC1 = new SearchItem("ChildC1") { ParentSearchDef = parentC.SearchDef};
			var childC2 = new SearchItem("ChildC2") { ParentSearchDef = parentC.SearchDef};
			childC2.SearchDef.SearchItems = new ObservableCollection<SearchItem>();
			var childC2A = new SearchItem("ChidlC2A") { ParentSearchDef = childC2.SearchDef};
			var childC2B = new SearchItem("ChidlC2B") { ParentSearchDef = childC2.SearchDef};
			var childC2C = new SearchItem("ChidlC2C") { ParentSearchDef = childC2.SearchDef};
			var childC2D = new SearchItem("ChidlC2D") { ParentSearchDef = childC2.SearchDef};
			childC2.SearchDef.SearchItems.Add(childC2A);
			childC2.SearchDef.SearchItems.Add(childC2B);
			childC2.SearchDef.SearchItems.Add(childC2C);
			childC2.SearchDef.SearchItems.Add(childC2D);
			var childC3 = new SearchItem("ChildC3") { ParentSearchDef = parentC.SearchDef};
			parentC.SearchDef.SearchItems.Add(childC1);
			parentC.SearchDef.SearchItems.Add(childC2);
			parentC.SearchDef.SearchItems.Add(childC3);

			var parentD = new SearchItem("ParentD") { ParentSearchDef = this.SearchDef};

			// Add our items to the root item collection.
			this.SearchDef.SearchItems.Add(parentA);
			this.SearchDef.SearchItems.Add(parentB);
			this.SearchDef.SearchItems.Add(parentC);
			this.SearchDef.SearchItems.Add(parentD);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public SearchDefinition SearchDef
		{
			get;
			set;
		}

		/// <summary>
		/// Returns at once when nothing is subscribed. Otherwise it raises one event per name, in
		/// the order given; no names raises nothing.
		/// </summary>
		public void RaisePropertyChanged(params string[] propertyNames)
		{
			if (this.PropertyChanged == null)
				return;

			foreach (var propertyName in propertyNames)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
