/*
 * Manages the supporting documents of one record. It loads them into a bound collection and adds
 * new ones from the gallery, the camera, a recorded memo or a picked file. It also removes, shows
 * or shares them. Setting ParentId to a non-empty id, or IsMaintenanceEditMode to true, starts
 * RefreshDocuments in the background. That method refills DocumentBag from the agent and then runs
 * ResetCache, which merges remote documents for the selected form and has the parent view model
 * rebuild its state. Every add path ends in PrepareNewDocument, which registers the item with the
 * parent view model, updates the form's cache store, saves it through the agent and inserts it
 * into DocumentBag.
 */
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvelix.Browse;
using Jalvelix.Enums;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.IContracts.iOS;
using Jalvelix.IViews;
using Jalvelix.Models;
using Jalvelix.ViewModels.iOS;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public class SupportingDocumentsViewModel : ViewModelBase
    {
        /// <summary>
        /// The parent context. Its Selected chain supplies the form new documents belong to, along
        /// with that form's needed media type, status and cache store.
        /// </summary>
        private ISelectableSupportDocumentViewModel _SelectableSupportDocumentViewModel;
        private ISupportingDocumentAgent _SupportingDocumentAgent;
        private INavigation _Navigation;

        private DocumentItem _Document;
        /// <summary>
        /// Used as the folder name when RefreshDocuments fetches documents, and compared with each
        /// form's ParentId in ResetCache.
        /// </summary>
        private Guid _ParentId;
        private Helpers.ObservableRangeCollection<DocumentItem> _DocumentBag;
        private byte[] _RawFile;
        private FileData _DocumentFile;
        private string _Message;
        private bool _CanShowDocuments;
        private bool _IsMaintenanceEditMode;
        private ICommand command;

        #region PROPS
        /// <summary>
        /// Write-only. Guid.Empty only stores the value; any other id starts RefreshDocuments
        /// without waiting for it to finish.
        /// </summary>
        public Guid ParentId
        {
            set
            {
                _ParentId = value;
                if (_ParentId != Guid.Empty)
                {
                    TaskHelper.RunAndForget(RefreshDocuments);
                }
            }
        }

        /// <summary>
        /// Setting false only stores the flag, while setting true also reloads. The constructor
        /// assigns through this setter, so a view model created in maintenance edit mode begins
        /// loading at once.
        /// </summary>
        public bool IsMaintenanceEditMode
        {
            set
            {
                _IsMaintenanceEditMode = value;
                if (_IsMaintenanceEditMode)
                {
                    TaskHelper.RunAndForget(RefreshDocuments);
                }
            }
        }

        public Helpers.ObservableRangeCollection<DocumentItem> DocumentBag
        {
            get { return _DocumentBag; }
            set { _DocumentBag = value; OnPropertyChanged("DocumentBag"); }
        }

        public DocumentItem Document
        {
            set { _Document = value; OnPropertyChanged("Document"); }
        }

        public byte[] RawFile
        {
            set { _RawFile = value; OnPropertyChanged("RawFile"); }
        }

        public FileData DocumentFile
        {
            // A non-null file is attached in the background with content type "document". Null
            // only stores the value and raises the notification.
            set { _DocumentFile = value; OnPropertyChanged("DocumentFile"); if (value != null) TaskHelper.RunAndForget(() => AttachAFile(value.FilePath, "document")); }
        }
        public string Message
        {
            get { return _Message; }
            set { _Message = value; OnPropertyChanged("Message"); }
        }

        public bool CanShowDocuments
        {
            get { return _CanShowDocuments; }
            set { _CanShowDocuments = value; OnPropertyChanged("CanShowDocuments"); }
        }
        #endregion
        #region CreateMethods
        public SupportingDocumentsViewModel(bool isMaintenanceEditMode,
            ISelectableSupportDocumentViewModel parentViewModel,
            ISupportingDocumentAgent supportingDocumentAgent, INavigation navigation) : base()
        {
            // define the context-parent
            _SelectableSupportDocumentViewModel = parentViewModel;

            _SupportingDocumentAgent = supportingDocumentAgent;
            this._Navigation = navigation;

            // local object
            _DocumentBag = new ObservableRangeCollection<DocumentItem>();

            IsMaintenanceEditMode = isMaintenanceEditMode;
        }
        #endregion
        #region CreateCommands
        public ICommand ShowAGalleryCommand
        {
            get
            {
                // Each read of this and the following command properties builds a new handler and
                // stores it in the shared command field.
                return command = new CommandHandler(async () => await ShowAGallery());
            }
        }

        public ICommand ShowACameraCommand
        {
            get
            {
                return command = new CommandHandler(async () => await ShowACamera());
            }
        }

        public ICommand RecordAMemoCommand
        {
            get
            {
                return command = new CommandHandler(async () => await RecordAMemo());
            }
        }

        public ICommand RemoveMediaFileCommand
        {
            get
            {
                // The parameter is cast to DocumentItem, so the command must be executed with one.
                // Removal then runs in the background.
                return command = new ParameterCommandHandler((o) => { TaskHelper.RunAndForget(() => RemoveMediafile((DocumentItem)o)); });
            }
        }
        #endregion
        #region PresentationModelLogic
        /// <summary>
        /// When the App is ready, a selection of the available cross platform media libraries taht can be choosen from 
        /// To edit media files metadata when admin
        /// </summary>
        private async Task ShowAGallery()
        {
            // Every add path checks this first. Without a selected form, its cache store and that
            // store's document list, nothing is picked or added.
            if (IsNotReadyToShowMediaFiles())
                return;

            // SelectableSupportDocumentViewModel is the private shortcut property, so Selected
            // here is read on the parent's already selected form.
            var mediaType = SelectableSupportDocumentViewModel.Selected.NeededMediaType;
            var uris = await CrossMedia.Current.PickPhotosAsync();
            // Null entries from the picker are dropped. Each remaining one becomes a document of
            // the needed media type for the selected form, with a preview thumbnail.
            var mediaFiles = uris.Where(u => u != null).Select(u => new MediaFile(u));
            // The parent is switched to editor mode before any document is registered.
            _SelectableSupportDocumentViewModel.IsEditor = true;
            foreach (MediaFile mediaFile in mediaFiles)
            {
                var docItem = new DocumentItem
                {
                    ContentType = mediaType,
                    File = mediaFile,
                    SelectableSupportDocumentGuid = SelectableSupportDocumentViewModel.Selected.Id
                };
                docItem.Thumbnail = docItem.PreparePicturePreview(mediaFile);
                // Awaited one at a time, so each document is registered, cached and saved before
                // the next one is prepared.
                await PrepareNewDocument(docItem);
            }
        }

        /// <summary>
        /// When the App is ready, a selection of the available cross platform media librariess that can be choosen from 
        /// </summary>
        private async Task ShowACamera()
        {
            if (IsNotReadyToShowMediaFiles())
                return;
            // The whole capture runs inside SafeThrow, and the error callback passed to it does
            // nothing, so a failure while capturing or saving ends the flow with no message.
            TaskHelper.SafeThrow(async () =>
            {
                await CrossMedia.Current.Initialize();
                // Only the media type "image" takes a photo; any other needed media type records a
                // video.
                if (SelectableSupportDocumentViewModel.Selected.NeededMediaType == "image")
                {
                    var selectableForm = SelectableSupportDocumentViewModel.Selected;
                    //Pictures
                    var fileName = Guid.NewGuid().ToString() + ".jpg";
                    var file = DependencyService.Get<IFileService>().GetOutputMediaFile(fileName);

                    var photoFile = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                    {
                        Name = fileName,
                        Directory = "Jalvelix-Media",
                        SaveMetaData = true,
                        CompressionQuality = 75
                    });

                    // When no photo is returned, the flow ends before any document is built or any
                    // page is popped.
                    if (photoFile == null)
                        return;

                    var mediaFile = new MediaFile(photoFile.AlbumPath, () =>
                    { return photoFile.GetStream(); }, photoFile.Dispose);
                    // A photo without content builds no document, but the flow still reaches the
                    // single pop at the end.
                    if (mediaFile != null && mediaFile.ContentLength > 0)
                    {
                        var pictures = await _SupportingDocumentAgent.GetSupportingDocumentsByFolderNameAsync(selectableForm.Id.ToString());
                        // AllowCacheHomonyms is a static switch on DocumentItem and is cleared
                        // before the first attempt. If PrepareNewDocument then returns null, the
                        // user is asked a yes/no question.
                        DocumentItem.AllowCacheHomonyms = false;
                        DocumentItem docItem = new DocumentItem
                        {
                            File = mediaFile,
                            ContentType = selectableForm.NeededMediaType,
                            SelectableSupportDocumentGuid = selectableForm.Id,
                            Description = "välj bild i galleriet"
                        };
                        var newDocument = await PrepareNewDocument(docItem);

                        if (newDocument == null)
                        {
                            if (await iOSDialogService.ShowQuestion("Du tog till en bild som redan är i samlingen. Vill du använda den istället?"))
                            {
                                // On yes, the switch is set, a fresh item is built around the same
                                // media file and it goes through PrepareNewDocument again.
                                DocumentItem.AllowCacheHomonyms = true;
                                docItem = new DocumentItem
                                {
                                    File = mediaFile,
                                    ContentType = selectableForm.NeededMediaType,
                                    SelectableSupportDocumentGuid = selectableForm.Id,
                                    Description = "välj bild i galleriet"
                                };
                                newDocument = await PrepareNewDocument(docItem);
                            }
                            else
                            {
                                // On no, the snoozer is awaited with 4 and the loop pops 3 pages
                                // (i = 1, 2, 3). It then returns without setting Message or
                                // reaching the final pop.
                                int backThree = 4;
                                await iOSDialogService.Snoozer(backThree);
                                for (int i = 1; i < backThree; i++)
                                {
                                    await _Navigation.PopAsync(true);
                                }
                                return;
                            }
                        }

                        Message = newDocument.Name;
                    }
                }
                else
                {
                    //Movies
                    var fileName = Guid.NewGuid().ToString() + ".mp4";
                    // The measured length is compared below with the same 360 seconds; a longer
                    // video only gets an alert and is not stored.
                    var photoFile = await CrossMedia.Current.TakeVideoAsync(new Plugin.Media.Abstractions.StoreVideoOptions
                    {
                        Name = fileName,
                        Directory = "Jalvelix-Media",
                        CompressionQuality = 75,
                        MaxWidthHeight = 640,
                        Quality = Plugin.Media.Abstractions.VideoQuality.Medium,
                        DesiredLength = TimeSpan.FromSeconds(360)
                    });

                    if (photoFile == null)
                        return;

                    var mediaFile = new MediaFile(photoFile.AlbumPath, () =>
                    { return photoFile.GetStream(); }, photoFile.Dispose);

                    var movieLength = await DependencyService.Get<IiOSVideoLengthService>().GetVideoLongAsync(photoFile.Path);
                    // The duration is read from the recorded file's Path through a platform
                    // service, not from the capture options.
                    if (movieLength > TimeSpan.FromSeconds(360))
                    {
                        await iOSDialogService.ShowAlert($"Varje video får endast vara maximalt {TimeSpan.FromSeconds(360)}!");
                    }
                    else
                    {
                        // Stored as the TimeSpan's string form; for example, 150 seconds becomes
                        // 00:02:30.
                        mediaFile.Duration = movieLength.ToString();
                        if (mediaFile != null)
                        {
                            var pictures = await _SupportingDocumentAgent.GetSupportingDocumentsByFolderNameAsync(SelectableSupportDocumentViewModel.Selected.Id.ToString());
                            DocumentItem.AllowCacheHomonyms = false;
                            // Built through CaptureFactory instead of an initializer. The flag
                            // handling and the retry on a null result mirror the photo branch.
                            DocumentItem docItem = DocumentItem.CaptureFactory(mediaFile,
                                SelectableSupportDocumentViewModel.Selected.NeededMediaType,
                                SelectableSupportDocumentViewModel.Selected.Id, "Spela upp med video spelaren");
                            var newDocument = await PrepareNewDocument(docItem);

                            if (newDocument == null)
                            {
                                if (await iOSDialogService.ShowQuestion("Du tog till en bild som redan är i samlingen. Vill du använda den istället?"))
                                {
                                    DocumentItem.AllowCacheHomonyms = true;
                                    docItem = DocumentItem.CaptureFactory(mediaFile,
                                        SelectableSupportDocumentViewModel.Selected.NeededMediaType,
                                        SelectableSupportDocumentViewModel.Selected.Id, "Spela upp med video spelaren");
                                    newDocument = await PrepareNewDocument(docItem);
                                }
                                else
                                {
                                    // On no, the snoozer is awaited with 3 and the loop pops 2
                                    // pages (i = 1, 2) before returning.
                                    int backThree = 3;
                                    await iOSDialogService.Snoozer(backThree);
                                    for (int i = 1; i < backThree; i++)
                                    {
                                        await _Navigation.PopAsync(true);
                                    }
                                    return;
                                }
                            }

                            Message = newDocument.Name;
                        }
                    }
                }

                // Reached after a stored photo or video, an empty photo or an over-long video. The
                // loop runs only for i = 1, so exactly one page is popped.
                await iOSDialogService.Snoozer(1);
                var back = 2;
                for (int i = 1; i < back; i++)
                {
                    await _Navigation.PopAsync(true);
                }


            }, (exception) =>
            {
                //error while taking media
            });
        }

        // tasks to perform when documents are changing
        private async Task ResetCache()
        {
            // The activity indicator is switched off again by the last line of this method, after
            // all forms are processed.
            iOSDialogService.ToggleActivity("Uppdaterar", true);

            // Load all selectableSupportDocuments and their doumets
            var allSelectableSupportDocuments = new[] { SelectableSupportDocumentViewModel };
            // The array holds only the selected form, so the loop body runs at most once. Forms
            // without a needed media type are skipped.
            if (allSelectableSupportDocuments != null)
                foreach (var selectableForm in allSelectableSupportDocuments)
                {
                    if (selectableForm.NeededMediaType == null) continue;
                    // A form is processed only when it belongs to the current parent, or always in
                    // maintenance edit mode.
                    if (selectableForm.ParentId == _ParentId || _IsMaintenanceEditMode)
                    {
                        var pictures = await _SupportingDocumentAgent.GetSupportingDocumentsByFolderNameAsync(selectableForm.Id.ToString());
                        if (pictures != null && pictures.Any())
                        {
                            foreach (DocumentItem document in pictures)
                            {
                                // Each fetched document is marked remote and tied to this form. An
                                // entry with the same form and Id is removed and the new one
                                // appended, so repeated resets replace entries instead of
                                // duplicating them, though a replaced entry moves to the end.
                                document.StorageType = StorageTypes.Remote;
                                document.SelectableSupportDocumentGuid = selectableForm.Id;
                                var item = _DocumentBag.FirstOrDefault(d => d.SelectableSupportDocumentGuid == document.SelectableSupportDocumentGuid
                                    && d.Id == document.Id);
                                if (item != null)
                                    _DocumentBag.Remove(item);

                                _DocumentBag.Add(document);
                            }
                        }
                        else
                        {
                            // With no stored documents, the parent rebuilds this form's state.
                            // When that rebuilt model reports the form overdue, the form's status
                            // is set to the fixed text.
                            SelectableSupportDocumentViewModel selectionModel = _SelectableSupportDocumentViewModel.DoRebuildState(selectableForm);
                            if (selectionModel != null && selectableForm != null
                            && selectionModel.IsOverdue(selectableForm)) selectableForm.Status = "Saknas";
                        }


                        // And store in-memory for the context
                        if (_IsMaintenanceEditMode) // might not be set
                            _SelectableSupportDocumentViewModel.DoRebuildState(selectableForm);
                        else
                        {
                            // Ensure that Overdue from server has be baked in 
                            if (selectableForm.Status != null && selectableForm.Status.Equals("Försenad"))
                                _SelectableSupportDocumentViewModel.MarkOverdueAsAlreadySent(selectableForm, SelectableSupportDocumentViewModel.SelectableSupportDocuments);

                            // Both branches end in DoRebuildState. Outside maintenance mode, a
                            // status equal to the fixed text is first passed to
                            // MarkOverdueAsAlreadySent along with the full form list.
                            _SelectableSupportDocumentViewModel.DoRebuildState(selectableForm);
                        }
                    }
                }
            iOSDialogService.ToggleActivity("Uppdaterar", false);
        }

        /// <summary>
        /// Shortcut to the parent's selected form. It can be null when nothing is selected, which
        /// IsNotReadyToShowMediaFiles checks.
        /// </summary>
        private SelectableSupportDocumentViewModel SelectableSupportDocumentViewModel
        {
            get { return _SelectableSupportDocumentViewModel.Selected; }
        }

        /// <summary>
        /// Hides documents while loading, clears DocumentBag and refills it from the folder named
        /// after _ParentId. It decides visibility and then merges through ResetCache. Any exception
        /// is swallowed, so a failure before the visibility step leaves CanShowDocuments false; the
        /// finally block always switches the loading indicator off.
        /// </summary>
        private async Task RefreshDocuments()
        {
            CanShowDocuments = false;
            try
            {
                _DocumentBag.Clear();
                var possibleDocuments = await _SupportingDocumentAgent.GetSupportingDocumentsByFolderNameAsync(_ParentId.ToString());
                if (possibleDocuments != null)
                    _DocumentBag.AddRange(possibleDocuments);
                // In maintenance edit mode documents are always shown. Otherwise they are hidden
                // once the selected form's status equals the Sent state's name.
                CanShowDocuments =
                    _IsMaintenanceEditMode ||
                    SelectableSupportDocumentViewModel.Status != SignStates.Sent.Name;

                await ResetCache();
            }
            catch (Exception) { }
            finally { iOSDialogService.ToggleActivity("Hämtar dokument", false); }
        }

        private bool IsNotReadyToShowMediaFiles()
        {
            if (SelectableSupportDocumentViewModel == null)
                return true;

            if (SelectableSupportDocumentViewModel.CacheStore == null)
                return true;

            if (SelectableSupportDocumentViewModel.CacheStore.Documents == null)
                return true;

            return false;
        }

        /// <summary>
        /// Copies status and done date from the selected form and stamps today's date in yyyy-MM-dd
        /// form. AppendAndRegisterDocument returns a collection or null. Null stops here before the
        /// cache, agent or bag are touched; callers treat that as a refusal.
        /// </summary>
        private async Task<DocumentItem> PrepareNewDocument(DocumentItem docItem)
        {
            docItem.Status = SelectableSupportDocumentViewModel.Selected.Status;
            docItem.DateCreated = DateTime.Now.ToString("yyyy-MM-dd");
            docItem.DateDone = SelectableSupportDocumentViewModel.Selected.DateDone;
            var newDocument = _SelectableSupportDocumentViewModel.AppendAndRegisterDocument(docItem);
            if (newDocument == null)
            {
                return null;
            }
            // Only the first registered entry goes to the cache store and the agent. The whole
            // returned collection is inserted into DocumentBag, and that first entry is returned
            // to the caller.
            SelectableSupportDocumentViewModel.CacheStore.AddRange(newDocument.FirstOrDefault()); // update local cache
            await _SupportingDocumentAgent.AddSupportingDocumentAsync(newDocument.FirstOrDefault());
            _DocumentBag.InsertRange(newDocument);

            return newDocument.FirstOrDefault();
        }
        #endregion
        #region RecordAMemoInTheGoBaby
        private async Task RecordAMemo()
        {
            // The memo dialog receives this view model as its context and is given its labels
            // before it is shown.
            ISuportDocsMemoModalService memoModal = CrossLocalModal.Current.CreateMemoDialog(this);
            memoModal.RecordingErrorMessage = "Ljud saknas!";
            memoModal.RecordingMessage = "Tryck och hålla nedknappen för inspelning...";
            memoModal.PlayButtonTitle = "Lyssna";
            memoModal.PauseButtonTitle = "Pausa";
            memoModal.StopButtonTitle = "Stopp";
            var memo = await memoModal.Show();
            // A null result from the dialog adds nothing. Otherwise the returned path is attached
            // with content type "audio".
            if (memo != null)
                await AttachAFile(memo, "audio");
        }

        #endregion
        #region Execution
        /// <summary>
        /// Resets the cache before and after the deletion. The item is removed from the bag before
        /// the agent call, so the view updates first.
        /// </summary>
        private async Task RemoveMediafile(DocumentItem document)
        {
            await ResetCache();
            _DocumentBag.Remove(document);
            var response = await _SupportingDocumentAgent.DeleteSupportingDocumentAsync(document);

            await ResetCache();

            // Once the bag is empty, the form's thumbnail is pointed at the first file still
            // stored for the form, or at a bundled placeholder when none remain. A page is then
            // popped and DocumentRootThumbnail is raised.
            if (_DocumentBag.Count == 0)
            {
                TaskHelper.SafeThrow(async () =>
                {
                    // Update cached picture form image of the form
                    var filesForCurrentForm = await _SupportingDocumentAgent.GetSupportingDocumentsByFolderNameAsync(document.SelectableSupportDocumentGuid.ToString());
                    if (filesForCurrentForm != null && filesForCurrentForm.Any())
                    {
                        // The absolute URI is built as AppDataDirectory, then "/", then the file's
                        // LocalFileName.
                        SelectableSupportDocumentViewModel.ThumbnailUri = (new Uri(Xamarin.Essentials.FileSystem.AppDataDirectory + "/"
                            + filesForCurrentForm.FirstOrDefault().LocalFileName));
                    }
                    else
                    {
                        SelectableSupportDocumentViewModel.ThumbnailUri = new Uri("bag_sweep_square.png", UriKind.Relative);
                    }

                    await _Navigation.PopAsync(true); // or OnPropertyChanged("DocumentRootThumbnail"); does not fire automaticly
                    OnPropertyChanged("DocumentRootThumbnail");
                }, (exception) => { Debug.WriteLine(String.Format($"RemoveMediafile. The SelectableSupportDocumentGuid {document.SelectableSupportDocumentGuid} has no reference anymore", exception.Message)); });
            }
        }
        #endregion
        #region Documents
        /// <summary>
        /// The documents of the record that the page shows.
        /// </summary>
        public Helpers.ObservableRangeCollection<DocumentItem> SupportingDocuments => _DocumentBag;

        /// <summary>
        /// Attaches the file that the document picker or the memo recorder handed over as a document of the record.
        /// </summary>
        private async Task AttachAFile(string path, string contentType)
        {
            // The picked or recorded path becomes a MediaFile. Its file name is also passed as the
            // last CaptureFactory argument.
            if (IsNotReadyToShowMediaFiles())
                return;

            var mediaFile = new MediaFile(path);
            _SelectableSupportDocumentViewModel.IsEditor = true;
            var docItem = DocumentItem.CaptureFactory(mediaFile, contentType, SelectableSupportDocumentViewModel.Selected.Id, mediaFile.FileName);
            // Message is set to null when PrepareNewDocument refuses the item.
            Message = (await PrepareNewDocument(docItem))?.Name;
        }

        /// <summary>
        /// Shows the document: a picture in the image preview, any other file in the document preview.
        /// </summary>
        public async Task DocumentSelected(DocumentItem document)
        {
            // The extension is lowercased so .JPG matches .jpg. A null file name yields a null
            // extension and falls through to the document preview.
            var extension = Path.GetExtension(document.FileName)?.ToLowerInvariant();
            if (extension == ".jpg" || extension == ".jpeg" || extension == ".png" || extension == ".heic")
                await DependencyService.Get<IFilePicker>().ViewMediaByPath(document.FileName, document.FilePath);
            else
                await DependencyService.Get<IFilePicker>().ViewDocument(Xamarin.Essentials.FileSystem.AppDataDirectory, document.FolderName, document.FileName);
        }

        /// <summary>
        /// Offers the document's file to the other apps of the device.
        /// </summary>
        public Task DocumentShare(DocumentItem document)
        {
            // The open call is not awaited; a completed task is returned at once.
            DependencyService.Get<IFilePicker>().OpenFile(Xamarin.Essentials.FileSystem.AppDataDirectory, document.FolderName, document.FileName);
            return Task.CompletedTask;
        }

        public void DocumentDelete(DocumentItem document, int row)
        {
            // Runs through RemoveMediaFileCommand, so removal starts in the background and this
            // method returns before it ends.
            RemoveMediaFileCommand.Execute(document);
        }
        #endregion
    }
}
