/*
 * Puts the given text into the Description label, appending three dots when needsPreview is true.
 * For example, "Oil change" becomes "Oil change...".
 */
using Syncfusion.XForms.Buttons;
using System.ComponentModel;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Microsoft.EntityFrameworkCore;
using Jalvelix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class InformationPage : ContentPage
    {
        public InformationPage(string information, bool needsPreview)
        {
            InitializeComponent();

            if (needsPreview)
            {
                Description.Text = $"{information}...";
            }
            else
            {
                Description.Text = information;
            }
        }

    }
}
