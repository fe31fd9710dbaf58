/*
 * Builds in code a panel for entering a task, shown over a translucent dark background. The top
 * row holds a text view and two buttons, with a decimal quantity field below it and a segmented
 * control listing the Item_TypeEnum names. All layout uses fixed frames computed from the
 * controller's view width when the view loads. The view model is only stored.
 */
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Jalvelix.Models;
using CoreGraphics;
using FormsToolkit;
using Jalvelix.Power.Enums;
using System;
using Jalvelix.ViewModels;
using Jalvelix.iOS.Views;
using Jalvelix.Pages;
using Jalvelix.Power.Utils;
using Jalvelix.iOS.Models;
using Jalvelix.Managers.Interfaces;
using Jalvelix.Managers;
using Jalvelix.iOS.Extensions;
using Jalvelix.Utils;

namespace Jalvelix.iOS.ViewControllers
{
    public class AddTaskViewController : UIViewController
    {
        PhotoInfo _PhotoInfo;
        UITextView _TextView;
        /// <summary>
        /// Write-only. ViewDidLoad assigns this field every time it runs, so only a value set after
        /// loading survives.
        /// </summary>
        public UITextView TextView
        {
            set => _TextView = value;
        }
        bool isEditMode = false;
        public bool IsEditMode
        {
            set => isEditMode = value;
        }
        UITextField _quantitytextField;
        DiffableScheduledServiceViewModel _viewModel;

        public AddTaskViewController(DiffableScheduledServiceViewModel viewMode)
        {
            _viewModel = viewMode;
            // Reading View makes UIKit load the view, so ViewDidLoad runs inside this constructor,
            // after _viewModel has been set. The colour is near-black at 30% opacity, so the
            // content behind it shows through.
            View.BackgroundColor = new UIColor(red: 0.051f, green: 0.051f, blue: 0.051f, alpha: 0.3f);
        }
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // The panel is inset 10 pt from each side and 60 pt from the top and is 330 pt tall.
            // On a 390 pt wide view it is 370 pt wide.
            var subview = new UIView(new CGRect(10, 60, View.Frame.Width - 20, 330));
            View.AddSubview(subview);

            // This row sits 45 pt down the panel and holds the text view and the two 120 pt
            // buttons. In a 370 pt row the cancel button starts at x = 250, so its right edge
            // meets the row's right edge.
            var subview3 = new UIView(new CGRect(0, 45, subview.Frame.Width, 45));
            subview.AddSubview(subview3);

            // The text view is inset 10 pt on each side of the row, for example 350 pt wide in a
            // 370 pt row.
            _TextView = new UITextView(new CGRect(10, 0, subview3.Frame.Width - 20, 40))
            {
                AlwaysBounceVertical = false,
                ContentMode = UIViewContentMode.CenterTop,
                Delegate = new CustomUITextViewDelegate(),
                Font = Font.OfSize(18).ToUIFont()
            };
            _TextView.AccessibilityIdentifier = AutomationIDFormatter.GenerateAndSaveID(_TextView, _TextView.GetType().Name.ToString());
            subview3.AddSubview(_TextView);

            UIButton _saveButton = new UIButton(new CGRect(0, 0, 120, 40));
            _saveButton.SetTitleColor(UIColor.SystemBlueColor, UIControlState.Normal);
            AutomationIDHelper.SetAutomationId(_saveButton, isEditMode ? "Edit" : "Add" + "TaskPopover" + "SaveButton");
            subview3.AddSubview(_saveButton);

            UIButton _cancelButton = new UIButton(new CGRect(subview3.Frame.Width - 120, 0, 120, 40));
            _cancelButton.SetTitleColor(UIColor.SystemBlueColor, UIControlState.Normal);
            AutomationIDHelper.SetAutomationId(_cancelButton, isEditMode ? "Edit" : "Add" + "TaskPopover" + "CancelButton");
            subview3.AddSubview(_cancelButton);

            // Added straight to the panel at y = 100; its width, View width minus 20, equals the
            // panel width. DecimalPad limits the on-screen keyboard to digits and a decimal
            // separator.
            _quantitytextField = new UITextField(new CGRect(0, 100, View.Frame.Width - 20, 40))
            {
                BackgroundColor = UIColor.White,
                BorderStyle = UITextBorderStyle.RoundedRect,
                KeyboardType = UIKeyboardType.DecimalPad,
                TextAlignment = UITextAlignment.Center,
                AttributedPlaceholder = new Foundation.NSAttributedString("Quantity/Total/Km/Amount", UIFont.FromName("Rockwell", 18f), UIColor.Gray)
            };
            AutomationIDHelper.SetAutomationId(_quantitytextField, isEditMode ? "Edit" : "Add" + "TaskPopover" + "PriceEntryField");
            subview.AddSubview(_quantitytextField);

            // One segment per name declared in Item_TypeEnum, in declaration order, with the panel
            // width passed in.
            var segmentedControl = new JalvelixSegmentedControl(items: Enum.GetNames(typeof(Item_TypeEnum)), width: subview.Frame.Width);
            subview.AddSubview(segmentedControl);
        }
    }
}
