/*
 * Supplies iOS list renderers for five custom ListView controls through ExportRenderer attributes.
 * Most only defer to ListViewRenderer. ModernListViewRenderer turns on single-row selection and,
 * when the list is bound to a SettingsPageViewModel, replaces the native table source with a
 * ModernListViewSource. That source maps each row index to a SettingsItem and forwards selection
 * and deselection to it. The tap handlers broadcast OnListPerformClickNotification through
 * MessagingCenter, with Application.Current as sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using UIKit;
using Jalvelix;
using Jalvelix.Controls;
using Jalvelix.IContracts;
using Jalvelix.iOS.Renderers;
using Jalvelix.Messages;
using Jalvelix.Models;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
[assembly: ExportRenderer(typeof(ExpensesListView), typeof(ExpensesListViewRenderer))]
[assembly: ExportRenderer(typeof(MaintenanceListView), typeof(MaintenanceListViewRenderer))]
[assembly: ExportRenderer(typeof(ModernListView), typeof(ModernListViewRenderer))]
[assembly: ExportRenderer(typeof(PaddedListView), typeof(PaddedListViewRenderer))]
[assembly: ExportRenderer(typeof(ShopsListView), typeof(ShopsListViewRenderer))]

namespace Jalvelix.iOS.Renderers
{
	public class CustomListViewRenderer : ListViewRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
		{
			base.OnElementChanged(e);
		}
	}
	public class ExpensesListViewRenderer : ListViewRenderer
	{
		ExpensePageViewModel _ViewModel = null;
		protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
		{
			base.OnElementChanged(e);
		}
		/// <summary>
		/// Sends the list-click notification so MessagingCenter subscribers can react to a tap; any
		/// exception is caught and ends in Debugger.Break rather than propagating.
		/// </summary>
		async void List_CellItemTaped(Object source, EventArgs e)
		{
			try
			{
				MessagingCenter.Send(Application.Current, EventMessage.OnListPerformClickNotification);
			}
			catch (Exception ex)
			{
				Debugger.Break();
			}
		}
	}
	public class MaintenanceListViewRenderer : ListViewRenderer
	{
		MaintenancePageViewModel _ViewModel = null;
		protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
		{
			base.OnElementChanged(e);
		}
		async void List_CellItemTaped(Object source, EventArgs e)
		{
			try
			{
				MessagingCenter.Send(Application.Current, EventMessage.OnListPerformClickNotification);
			}
			catch (Exception ex)
			{
				Debugger.Break();
			}
		}
	}
	public class ModernListViewRenderer : Xamarin.Forms.Platform.iOS.ListViewRenderer
	{
		readonly Foundation.NSString cellIdentifier = new Foundation.NSString("settings");

		ISelectableVehicleViewModel _ViewModel = null;
		protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
		{
			base.OnElementChanged(e);

			// A null NewElement means the renderer is being detached, so Control is left
			// unconfigured.
			if (e.NewElement == null)
				return;

			// At most one row can be selected at a time, in normal mode and in editing mode.
			Control.AllowsSelection = true;
			Control.AllowsSelectionDuringEditing = true;
			Control.AllowsMultipleSelection = false;
			Control.AllowsMultipleSelectionDuringEditing = false;
			// Only a settings-bound list gets the custom source; any other binding context keeps
			// the source the base renderer built.
			if (e.NewElement.BindingContext is SettingsPageViewModel)
			{
				var o = ((ModernListView)(e.NewElement));
				// The SettingsPageViewModel goes in as the constructor's ISelectableShopViewModel
				// parameter.
				var x = new ModernListViewSource(o, (SettingsPageViewModel)(e.NewElement.BindingContext));
				Control.Source = x;
				// Reloading makes the table query the newly assigned source for its rows.
				Control.ReloadData();
			}
		}
		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
		}
	}
	public class ModernListViewSource : UITableViewSource
	{
		IList<SettingsItem> tableItems;
		readonly Foundation.NSString cellIdentifier = new Foundation.NSString("settings");

		ISelectableShopViewModel _viewModel = null;

		/// <summary>
		/// The assigned value must be an IList&lt;SettingsItem&gt;, or the cast throws
		/// InvalidCastException; a null passes the cast.
		/// </summary>
		public IEnumerable<SettingsItem> Items { set { tableItems = (IList<SettingsItem>)value; } }

		public ModernListViewSource(ModernListView view, ISelectableShopViewModel viewModel)
		{
			// Rows map by index onto the list SettingsItems returns at construction time.
			tableItems = view.SettingsItems;
			this._viewModel = viewModel;
		}

		public override void RowSelected(UITableView tableView, Foundation.NSIndexPath indexPath)
		{
			// Row must be within tableItems and the section is ignored; for example, Row 2 calls
			// Select on the third SettingsItem.
			tableItems[indexPath.Row].Select();
		}
		public override void RowDeselected(UITableView tableView, Foundation.NSIndexPath indexPath) {
			// Deselect is applied to the same index-matched item that Select was called on.
			tableItems[indexPath.Row].Deselect();
		}
	}
	public class PaddedListViewRenderer : Xamarin.Forms.Platform.iOS.ListViewRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
		{
			base.OnElementChanged(e);
		}
	}

	public class ShopsListViewRenderer : ListViewRenderer
	{
		ShopsPageViewModel _ViewModel = null;
		protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
		{
			base.OnElementChanged(e);
		}
		async void List_CellItemTaped(Object source, EventArgs e)
		{
			try
			{
				MessagingCenter.Send(Application.Current, EventMessage.OnListPerformClickNotification);
			}
			catch (Exception ex)
			{
				Debugger.Break();
			}
		}
	}
}
