/*
 * A collection-view cell that wraps a UIImageDetailView. Configure4 puts an image into that view's
 * ImageView, and PrepareForReuse clears it. The caption, description, date, tag flag and height
 * constraint are only stored values; nothing here copies them into any view.
 */
using CoreGraphics;
using Foundation;
using UIKit;
using Jalvelix.iOS.Cells;
using Jalvelix.iOS.Models;
using Jalvelix.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvelix.iOS.Cells
{
    public class SwipePhotoCell2 : UICollectionViewCell
    {
        private UIImageDetailView imageDetailView;
        private bool _isTagged;
        private string _captionLabel;
        private string _descriptionLabel;
        private string _dateLabel;

        /// <summary>
        /// This must be assigned, and its Configure called so that ImageView exists, before
        /// Configure4 or PrepareForReuse run. Otherwise both throw a NullReferenceException.
        /// </summary>
        public UIImageDetailView ImageDetailView { get =>
                imageDetailView; 
            set{ this.imageDetailView = value; }} 

        public bool IsTagged { get => _isTagged; set { _isTagged = value; } }

        public string CaptionLabel { get { 
                return this._captionLabel; } set {
                _captionLabel = value;
            } }

        public string DescriptionLabel
        {
            get{
                return this._descriptionLabel; }
            set{
                _descriptionLabel = value;
            }
        }

        public string DateLabel
        {
            get{
                return this._dateLabel; }
            set{
                _dateLabel = value;
            }
        }

        /// <summary>
        /// Storing a constraint here neither activates it nor adds it to the cell.
        /// </summary>
        private NSLayoutConstraint cellHeightConstraint;

        public NSLayoutConstraint CellHeightConstraint
		{
			get{
					return this.cellHeightConstraint; 
				}
			set{
				this.cellHeightConstraint = value;

			}
		}

        public static readonly NSString Key = new NSString(nameof(SwipePhotoCell2));

        public void Configure4(UIImage image)
        {
            ImageDetailView.ImageView.Image = image;
        }



        public override void PrepareForReuse()
        {
            base.PrepareForReuse();
            // Dropping the image lets a reused cell start blank instead of showing the last photo.
            this.ImageDetailView.ImageView.Image = null;
        }
    }
}
