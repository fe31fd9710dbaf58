/*
 * Holds the text, image and button flags of one page of the introductory walkthrough for binding.
 * It derives from TrackableObject, so every setter goes through its SetProperty. Pages are told
 * apart by an integer Id. The three CanShow flags and the caption strings are plain values, and
 * nothing here ties a flag to its caption.
 */
using System.Runtime.CompilerServices;
using Jalvelix.ViewModels;
using Xamarin.Forms;


namespace Jalvelix.Models
{
    /// <summary>
    /// Holds ui content info for the intro walkthru.
    /// </summary>
    public partial class Walkthru : TrackableObject
    {
        #region Fields

        /// <summary>
        /// An int, unlike the Guid ids of the data items; 0 until set.
        /// </summary>
        int _Id;
        string _Title;
        string _Description;
        string _FeatureAction;
        /// <summary>
        /// All three flags start false until set.
        /// </summary>
        bool _CanShowCloudKitButton;
        bool _CanShowGetStartedButton;
        bool _CanShowStatusControl;
        string _SuccessImage;
        string _Message;
        string _GetStarted;
        string _EnableCloudKitSync;

        #endregion



        #region Id

        public int Id
        {
            get => _Id;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Id, value);
        }

        #endregion

        #region Title

        public string Title
        {
            get => _Title;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Title, value);
        }

        #endregion

        #region Description

        public string Description
        {
            get => _Description;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Description, value);
        }

        #endregion

        #region PageImage

        /// <summary>
        /// A Xamarin.Forms Image view rather than an ImageSource or a file name, unlike
        /// SuccessImage, which is text.
        /// </summary>
        public Image PageImage
        {
            get => _PageImage;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _PageImage, value);
        }

        #endregion

        #region FeatureAction

        public string FeatureAction
        {
            get => _FeatureAction;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _FeatureAction, value);
        }

        #endregion

        #region CanShowStatusControl

        public bool CanShowStatusControl
        {
            get => _CanShowStatusControl;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _CanShowStatusControl, value);
        }

        #endregion

        #region CanShowCloudKitButton

        public bool CanShowCloudKitButton
        {
            get => _CanShowCloudKitButton;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _CanShowCloudKitButton, value);
        }

        #endregion

        #region CanShowGetStartedButton

        public bool CanShowGetStartedButton
        {
            get => _CanShowGetStartedButton;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _CanShowGetStartedButton, value);
        }

        #endregion

        #region SuccessImage

        /// <summary>
        /// Held as a string, not as an image object.
        /// </summary>
        public string SuccessImage
        {
            get => _SuccessImage;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _SuccessImage, value);
        }

        #endregion

        #region Message

        public string Message
        {
            get => _Message;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Message, value);
        }

        #endregion

        #region GetStarted

        public string GetStarted
        {
            get => _GetStarted;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _GetStarted, value);
        }

        #endregion

        #region EnableCloudKitSync

        /// <summary>
        /// A caption string, like GetStarted; whether the sync button shows is held separately in
        /// CanShowCloudKitButton.
        /// </summary>
        public string EnableCloudKitSync
        {
            get => _EnableCloudKitSync;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _EnableCloudKitSync, value);
        }

        #endregion

        #region Walkthru

        /// <summary>
        /// Every property starts at its default: Id 0, flags false, and the text and PageImage
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Walkthru()
        {
        }
        #endregion
    }
}
