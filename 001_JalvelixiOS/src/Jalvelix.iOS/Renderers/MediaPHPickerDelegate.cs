/*
 * PHPicker delegate that copies picked photos or videos into the folder dir/folder and completes
 * the caller's TaskCompletionSource with a MediaFile list. Each result whose item provider offers
 * an accepted type is loaded as a file in the background. CompletionHandler copies it, compressing
 * m4v files, takes a date from the file name or the Photos asset, and appends it under a lock. A
 * shared counter drops once per result, loaded or skipped, and the one that reaches zero completes
 * the task. Any failure completes with null, and TrySetResult turns later completions into no-ops.
 * mediaResult must be assigned through _MediaResult first, since it is only added to here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AVFoundation;
using Foundation;
using Photos;
using PhotosUI;
using UIKit;
using UniformTypeIdentifiers;
using Jalvelix.DataStores;
using Jalvelix.Enums;
using Jalvelix.Models;

namespace Jalvelix.iOS
{
    public class MediaPHPickerDelegate : PHPickerViewControllerDelegate
	{
		/// <summary>
		/// Colon-separated date and time format for the date string stored in each MediaFile.
		/// </summary>
		const string format = "yyyy:MM:dd HH:mm:ss";

		IList<MediaFile> mediaResult;

		public TaskCompletionSource<IList<MediaFile>> _tcs;

		public PHAssetMediaType _PHAssetMediaType;

		string dir, folder;

		public IList<MediaFile> _MediaResult { set => mediaResult = value; }
		public string Dir { set => dir = value; }
		public string Folder { set => folder = value; }
		public MediaPHPickerDelegate(TaskCompletionSource<IList<MediaFile>> tcs, PHAssetMediaType type, string directory, string folder)
		{
			_tcs = tcs;
			_PHAssetMediaType = type;
			Dir = directory;
			Folder = folder;
		}

		public override void DidFinishPicking(PHPickerViewController picker, PHPickerResult[] results)
		{
			// Detaches the picker, which is embedded as a child view controller, before the
			// results are processed.
			picker.DidMoveToParentViewController(null);
			picker.View.RemoveFromSuperview();
			picker.RemoveFromParentViewController();

			// Below iOS 14 the pick always completes with null; on iOS 14 or later a cancelled or
			// empty pick does too.
			if (UIDevice.CurrentDevice.CheckSystemVersion(14, 0))
			{
				if (results == null || results.Length < 1)
				{
					_tcs.TrySetResult(null);
					return;
				}
			}
			else
				{
					_tcs.TrySetResult(null);
					return;
				}

			var _GalleryPath = Path.Combine(dir, folder);
			if (!Directory.Exists(_GalleryPath))
				Directory.CreateDirectory(_GalleryPath);

			// Counts down once per result. With 3 results, one of no accepted type drops it to 2
			// in the loop, and the two handlers bring it to 0.
			var _ResultCounter = results.Count();
			// Handlers run on background threads at the same time, so the list and counter are
			// only touched under this lock.
			var _Lock = new object();

			void CompletionHandler(NSUrl url, NSError error, PHPickerResult picked)
			{
				// A failed load posts the vehicle name notification when a name is set, then
				// completes the whole pick with null.
				if (url == null)
				{
					var vehicleName = LifeTimeManager.FindFieldDataResolver().GetVehicleNameValue();
					if (! string.IsNullOrEmpty(vehicleName))
                        new NSNotificationManager().Post(vehicleName);
					
					_tcs.TrySetResult(null);
					return;
				}
				AVUrlAsset avAsset = AVAsset.FromUrl(url) as AVUrlAsset;
				// Files with the m4v extension go through Compress at the highest-quality preset
				// before copying.
				if ((avAsset != null) && (avAsset.Url != null) && avAsset.Url.PathExtension.Equals("m4v"))
				{
					avAsset = avAsset.Compress(AVAssetExportSession.PresetHighestQuality);
				}

				if (avAsset == null || avAsset.Url == null)
				{
					_tcs.TrySetResult(null);
					return;
				}

				// The copy keeps the provider's file name inside the gallery folder.
				var newFilePath = Path.Combine(_GalleryPath, Path.GetFileName(avAsset.Url.Path));
				// The loaded URL is temporary and removed once the handler returns, so the file is
				// copied here; if the copy's result exists and the target doesn't, the result is
				// moved there.
				var result = avAsset.CopyTo(newFilePath);
				if (result != null && ! File.Exists(newFilePath))
					File.Move(result.Path, newFilePath);

				DateTime dateTimeRevised = default;
				var filename = Path.GetFileName(newFilePath);
				// Names containing IMG_ are cut at the first tilde, else at the first dot, and
				// parsed as yyyyMMdd_HHmmss; a failed parse leaves the default value.
				if (filename.Contains("IMG_")) // iphone camera
				{
					if (filename.Contains("~"))
					{
						filename = filename.Substring(0, filename.IndexOf('~'));
						DateTime.TryParseExact(filename, "yyyyMMdd_HHmmss", null, System.Globalization.DateTimeStyles.None, out dateTimeRevised);
					}
					else
					{
						filename = filename.Substring(0, filename.IndexOf('.'));
						DateTime.TryParseExact(filename, "yyyyMMdd_HHmmss", null, System.Globalization.DateTimeStyles.None, out dateTimeRevised);
					}
				}
				else // whatsapp
				{
					// Reads 8 characters after the last IMG- as yyyyMMdd; for index 0 that is
					// characters 4 to 11, which needs a length of at least 12.
					var index = filename.LastIndexOf("IMG-");
					if (index >= 0 && filename.Length >= index + 12)
					{
						var f = filename.Substring(index + 4, 8);
						DateTime.TryParseExact(f, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out dateTimeRevised);
					}
				}

				// With no date from the name, the Photos asset's creation date is used;
				// AssetIdentifier is null unless the picker was set up with the photo library.
				if (dateTimeRevised == default)
				{
					var assets = picked.AssetIdentifier == null ? null : PHAsset.FetchAssetsUsingLocalIdentifiers(new string[] { picked.AssetIdentifier }, null);

					var asset = assets?.firstObject as PHAsset;
					if (asset?.CreationDate != null)
						dateTimeRevised = asset.CreationDate.ToDateTime();
				}
				else
					File.SetCreationTimeUtc(newFilePath, dateTimeRevised);

				lock (_Lock)
				{
				// With no date found at all, the default DateTime value is what gets formatted
				// into the string.
				mediaResult.Add(new MediaFile(
					  avAsset.Url.Path,
					  newFilePath,
					  _PHAssetMediaType == PHAssetMediaType.Image ? MediaFileType.Image : MediaFileType.Video,
					  () =>
					  {
						  // The stream factory opens the copied file on iOS 14 or later and gives
						  // Stream.Null otherwise.
						  if (UIDevice.CurrentDevice.CheckSystemVersion(14, 0))
						  {
							  return Task.FromResult<Stream>(File.OpenRead(newFilePath));
						  }
						  return Task.FromResult(Stream.Null);
					  },
					  dateTimeRevised.ToString(format)));
				// The last result to arrive completes the task with the full list.
				if (--_ResultCounter == 0)
					_tcs.TrySetResult(mediaResult);
				}

			}

			if (results != null)
			{
				for (int i = 0; i < results.Length; i++)
				{
					var r = results[i];

					// Images accept PNG and JPEG; videos accept several movie types. The first
					// type the provider conforms to is loaded.
					var types = _PHAssetMediaType == PHAssetMediaType.Image ? new[] { UTTypes.Png.Identifier, UTTypes.Jpeg.Identifier } :
				  new[] { UTTypes.QuickTimeMovie.Identifier, UTTypes.Mpeg.Identifier, UTTypes.Mpeg4.Identifier, UTTypes.Avi.Identifier, UTTypes.AppleProtectedMpeg4Video.Identifier, UTTypes.Video.Identifier };

					bool loaded = false;
					for (int t = 0; t < types.Length; t++)
						if (r.ItemProvider.HasItemConformingTo(types[t]))
						{
							loaded = true;
							r.ItemProvider.LoadFileRepresentation(
							   types[t],
							   (url, error) => CompletionHandler(url, error, r));

							break;
						}

					// Results with no accepted type still count down, so the task can still
					// complete.
					if (!loaded)
						lock (_Lock)
						{
							if (--_ResultCounter == 0)
								_tcs.TrySetResult(mediaResult);
						}
				}
			}
			}
	}
}
