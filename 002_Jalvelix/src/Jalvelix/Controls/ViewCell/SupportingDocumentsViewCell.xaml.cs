/*
 * XAML-compiled ViewCell that raises its CellTaped event, with the cell as source, whenever its
 * tap gesture handler runs. The event keeps its own delegate field, and its add and remove
 * accessors guard against duplicate subscriptions.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SupportingDocumentsViewCell : ViewCell
	{
        /// <summary>
        /// Registered under the name SelectedBackgroundColor as a Color, defaulting to white.
        /// </summary>
        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create("SelectedBackgroundColor", typeof(Color), typeof(SupportingDocumentsViewCell), (object)Color.White);

		public Color SelectedBackgroundColor
		{
			set {
            }
		}

        public delegate void CellTapedEvent(object source, EventArgs e);
        private CellTapedEvent _cellTaped;
        public event CellTapedEvent CellTaped
        {
            add
            {
                // A handler already in the invocation list is not added again, so subscribing it
                // twice still calls it once per tap.
                if (_cellTaped == null || !_cellTaped.GetInvocationList().Contains(value))
                    _cellTaped += value;
            }
            remove
            {
                // Only a handler currently subscribed is removed.
                if (_cellTaped != null && _cellTaped.GetInvocationList().Contains(value))
                    _cellTaped -= value;
            }
        }

        public SupportingDocumentsViewCell()
		{
		}

		public int NumberOfTapsRequired { set {
            }
        }

		void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // With no subscribers, the tap is ignored.
            _cellTaped?.Invoke(this, e);
        }
	}
}
