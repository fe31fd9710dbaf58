using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Jalvelix.Models;
using Xamarin.Essentials;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// The maintenance's documents, as the documents page works on them: they go in the maintenance's folder.
    /// </summary>
    public partial class AddMaintenancePageViewModel
    {
        SelectableSupportDocumentViewModel _Selected;
        bool _IsEditor;

        public SelectableSupportDocumentViewModel Selected
        {
            get { return _Selected; }
            private set { _Selected = value; }
        }

        /// <summary>
        /// Whether the person changed the documents on the documents page.
        /// </summary>
        public bool IsEditor
        {
            get { return _IsEditor; }
            set
            {
                if (_IsEditor == value)
                    return;
                _IsEditor = value;
                OnPropertyChanged(nameof(IsEditor));
            }
        }

        /// <summary>
        /// Takes the documents picked to be those whose files are in the maintenance's folder now, and the form's state.
        /// </summary>
        public SelectableSupportDocumentViewModel DoRebuildState(SelectableSupportDocumentViewModel selectableForm)
        {
            // The folder is named by the FolderName Guid, under the app's data directory.
            var folder = Path.Combine(FileSystem.AppDataDirectory, FolderName.ToString());
            // Rebuilt from disk each time. A missing folder leaves the list empty, and files whose
            // name is not a Guid are skipped.
            _SelectedSupportingDocumentsIds.Clear();
            if (Directory.Exists(folder))
                foreach (var file in Directory.GetFiles(folder))
                    if (Guid.TryParse(Path.GetFileNameWithoutExtension(file), out var id))
                        _SelectedSupportingDocumentsIds.Add(id);

            // Selected is set in the constructor, so it is not null here.
            Selected.Status = selectableForm.Status;
            return Selected;
        }

        /// <summary>
        /// Marks the given form, and every form in the list with the same Id, as Sent.
        /// </summary>
        public void MarkOverdueAsAlreadySent(SelectableSupportDocumentViewModel selectableForm, IEnumerable<SelectableSupportDocumentViewModel> selectableForms)
        {
            selectableForm.Status = SignStates.Sent.Name;
            foreach (var form in selectableForms.Where(f => f.Id == selectableForm.Id))
                form.Status = SignStates.Sent.Name;
        }

        /// <summary>
        /// Names the document in the maintenance's folder and counts it among the documents picked; none when the file
        /// is attached already and may not be again.
        /// </summary>
        public List<DocumentItem> AppendAndRegisterDocument(DocumentItem document)
        {
            // An edited maintenance passes its Id, a new one null. A null result means nothing was
            // registered, so the id is not recorded.
            if (Selected.Register(document, FolderName, IsEditMode ? Maintenance.Id : (Guid?)null) == null)
                return null;

            _SelectedSupportingDocumentsIds.Add(document.Id);

            return new List<DocumentItem> { document };
        }
    }
}
