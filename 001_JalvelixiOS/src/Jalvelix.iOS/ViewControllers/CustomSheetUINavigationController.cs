using System;
using UIKit;
using Xamarin.Forms;

namespace Jalvelix.iOS.ViewControllers
{
	public class CustomSheetUINavigationController : UINavigationController
	{
		public override async void ViewWillAppear(bool animated)
		{
			base.ViewWillAppear(animated);

			// Because the method is async void, the framework's call returns at this await, so the
			// 180 ms delay holds nothing up and nothing runs after it.
			await System.Threading.Tasks.Task.Delay (TimeSpan.FromMilliseconds (180));
        }
    }
}
