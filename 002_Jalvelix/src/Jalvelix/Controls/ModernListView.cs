/*
 * Lists settings rows. Its own ItemSelected hides the base event and is raised only through
 * NotifyItemSelected, while Items simply assigns ItemsSource.
 */
using System.Collections.Generic;
using Jalvelix.Models;
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class ModernListView : ListView
	{
		public new event System.EventHandler<SelectedItemChangedEventArgs> ItemSelected;
		public IEnumerable<SettingsItem> Items { set => ItemsSource = value; }

		/// <summary>
		/// The settings rows the list shows.
		/// </summary>
		public IList<SettingsItem> SettingsItems => ItemsSource as IList<SettingsItem>;

		/// <summary>
		/// The event args carry the item with index -1, so handlers should rely on the item and not
		/// the index.
		/// </summary>
		public void NotifyItemSelected(object item) => ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, -1));
	}
}
