using System.Collections.Generic;
using Jalvelix.Models;
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class ModernListView : ListView
	{
		public new event System.EventHandler<SelectedItemChangedEventArgs> ItemSelected;
		public IEnumerable<SettingsItem> Items { set => ItemsSource = value; }

		public void NotifyItemSelected(object item) => ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, -1));
	}
}
