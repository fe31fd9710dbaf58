using System;
using System.Collections.ObjectModel;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.ViewModels;

namespace Jalvelix.Pages
{
    /// <summary>
    /// The fields of the report page, and the view model whose report its lines read.
    /// </summary>
    public partial class SplineReportPage
    {
        ExpenseReportPageViewModel _ViewModel;
        int reportType;
        ObservableCollection<ExpenseItem> expenseItemList;
        decimal Sum;

        /// <summary>
        /// The vehicle or category that the rows are limited to: none, as the view model's rows are the report's.
        /// </summary>
        string reportTag = null;

        /// <summary>
        /// The page's title, which the other report page takes.
        /// </summary>
        string title => Title;

        /// <summary>
        /// The report of the primary vehicle for the period chosen; its segments show the periods.
        /// </summary>
        ExpenseReportPageViewModel VM
        {
            get
            {
                if (_ViewModel == null)
                {
                    _ViewModel = new ExpenseReportPageViewModel(ServiceContainer.Resolve<IVehicleAgent>(), ServiceContainer.Resolve<IDashboardAgent>(),
                        ServiceContainer.Resolve<IExpenseAgent>(), ServiceContainer.Resolve<IPreferenceAgent>(), reportsLabel.Text, reportType, Navigation);
                    periodControl.BindingContext = _ViewModel;
                }
                return _ViewModel;
            }
        }

        /// <summary>
        /// A period chosen: the page shows the report of that period.
        /// </summary>
        void Period_SelectionChanged(object sender, Syncfusion.XForms.Buttons.SelectionChangedEventArgs e)
        {
            VM.SelectedDateFilterIndex = e.Index;
            OnAppearing();
        }
    }
}
