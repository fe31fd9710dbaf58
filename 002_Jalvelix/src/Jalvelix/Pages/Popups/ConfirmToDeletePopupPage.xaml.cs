using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    /// <summary>
    /// Asks whether to delete a record: its Delete button runs DeleteCommand, its Cancel button CancelCommand.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmToDeletePopupPage : ContentPage
    {
        public ConfirmToDeletePopupPage(string name)
        {
            InitializeComponent();
            NameLabel.Text = name;
        }

        public ICommand DeleteCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        void DeleteButton_Clicked(object sender, EventArgs e)
        {
            DeleteCommand?.Execute(null);
        }

        void CancelButton_Clicked(object sender, EventArgs e)
        {
            CancelCommand?.Execute(null);
        }
    }
}
