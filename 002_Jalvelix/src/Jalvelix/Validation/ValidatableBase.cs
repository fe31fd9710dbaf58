/*
 * Base for models that check their own rules. IsValid follows Errors only when RaiseErrorsChanged
 * runs, so an override of Validate that adds errors after calling the base must call it again.
 */
using System.Collections.Generic;
using MvvmHelpers;

namespace Jalvelix.Validation
{
    /// <summary>
    /// An item model that raises PropertyChanged and checks its own rules: Validate() fills Errors.
    /// </summary>
    public abstract class ValidatableBase : ObservableObject
    {
        bool _IsValid = true;

        public List<string> Errors { get; } = new List<string>();

        public bool IsValid
        {
            get => _IsValid;
            set => SetProperty(ref _IsValid, value);
        }

        public virtual void Validate()
        {
            ClearErrors();
            // With Errors just cleared, this always sets IsValid to true.
            RaiseErrorsChanged(nameof(IsValid));
        }

        protected void ClearErrors()
        {
            Errors.Clear();
        }

        protected void AddError(string propertyName, string error)
        {
            // propertyName is not stored, so errors are not tied to properties.
            Errors.Add(error);
        }

        protected void RaiseErrorsChanged(string propertyName)
        {
            // Recomputed from the count: one error or more gives false.
            IsValid = Errors.Count == 0;
            OnPropertyChanged(propertyName);
        }
    }
}
