/*
 * Builds a vehicle detail screen in code. When the vehicle's VIN value is null, the vehicle is
 * first replaced by the record the vehicle service returns for its id, and the view waits for that
 * lookup before making any views. A stack view then holds a name label and a scroll view
 * containing an accent-colored button, a time label and a cost label derived from the vehicle's
 * kilometers.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CoreGraphics;
using UIKit;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.Utilities;

namespace Jalvelix.iOS
{
    public class VehicleViewController : UIViewController
    {
        private VehicleItem _Vehicle;

        public VehicleViewController(VehicleItem vehicle)
        {
            _Vehicle = vehicle;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            if (_Vehicle.VIN.Value == null)
            {
                // Task.Run together with .Result makes ViewDidLoad wait for the lookup; the
                // returned item replaces _Vehicle, so the name and kilometers below come from the
                // loaded record.
                _Vehicle = Task.Run(() => new UnitOfWork().VehicleService.GetFirstOrDefaultAsync(i => i.Id == _Vehicle.Id)).Result;
            }

            UIStackView _StackView = new UIStackView();
            {
                _StackView.Frame = View.Frame;

                // FillEqually gives the label and the scroll view equal sizes along the stack's
                // axis, so the stack's layout replaces the frames set on them.
                _StackView.Distribution = UIStackViewDistribution.FillEqually;

                UILabel label = new UILabel
                {
                    Frame = new CGRect(0, 0, View.Frame.Width, 100),
                    Text = _Vehicle.Name.Value,
                    TextColor = ColorExtensions.DefaultTextColor.ToPlatform(),
                    BackgroundColor = ColorExtensions.BackgroundColorr.ToPlatform(),
                    TextAlignment = UITextAlignment.Natural,
                    
                };

                _StackView.AddArrangedSubview(label);

                // The scroll view's content size equals its own frame, the view's height minus the
                // 100 points of the name row.
                UIScrollView scrollView = new UIScrollView(new CGRect(0, 0, View.Frame.Width, View.Frame.Height - 100))
                {
                    AutoresizingMask = UIViewAutoresizing.FlexibleBottomMargin | UIViewAutoresizing.FlexibleHeight,
                    AutoresizesSubviews = true,
                    ContentSize = new CGSize(View.Frame.Width, View.Frame.Height - 100)
                };

                UIButton addExpenseButton = new UIButton
                {
                    Frame = new CGRect(0, 0, View.Frame.Width, 100),
                    BackgroundColor = ColorExtensions.AccentColor.ToPlatform(),
                };

                // Seconds between the Unix epoch and ten seconds before the current local time;
                // UnixTimeStampToDisplayTime turns this count into the displayed text.
                long seconds = (long)(DateTime.Now.AddSeconds(-10) - DateTime.UnixEpoch).TotalSeconds;

                UILabel lost = new UILabel
                {
                    Frame = new CGRect(0, 100, View.Frame.Width, 100),
                    Text = $"Time lost {Extensions.UnixTimeStampToDisplayTime((ulong)seconds)}",
                };

                // Kilometers are divided by 1000 before pricing, and the product is shown with two
                // decimals, so a product of 12.5 reads "Cost: $ 12.50".
                var kms = ((_Vehicle.Kilometers.Value / 1000));
                float price = Constants.PRICE_PER_KM * kms;
                string priceString = $"$ {price.ToString("0.00")}";

                UILabel cost = new UILabel
                {
                    Frame = new CGRect(0, 200, View.Frame.Width, 100),
                    Text = $"Cost: {priceString}",
                };

                var labels = scrollView.Subviews.OfType<UILabel>();

                foreach (var label1 in labels)
                {
                    label1.TextColor = ColorExtensions.FontColor.ToPlatform();
                }

                scrollView.AddSubview(addExpenseButton);
                scrollView.AddSubview(lost);
                scrollView.AddSubview(cost);

                _StackView.AddArrangedSubview(scrollView);

                // The stack view is the only subview this method adds to the controller's view;
                // the label and scroll view reach the screen through it.
                View.AddSubview(_StackView);
            }
        }
    }
}
