using System;
using Jalvelix.Enums;

namespace Jalvelix.Models
{
    /// <summary>
    /// An error with its message and code; the region below holds what the iCloud sync records
    /// about an error.
    /// </summary>
    public class ErrorInfo
    {
        public string Message { get; set; }
        public ErrorType Code { get; set; }

        #region Sync errors

        /// <summary>
        /// When the iCloud sync met the error.
        /// </summary>
        public DateTime Date { get; set; }

        public string Error { get; set; }

        public ErrorType ErrorType { get; set; }

        /// <summary>
        /// The retries the sync had made when it met the error.
        /// </summary>
        public int NumberOfRetries { get; set; }

        /// <summary>
        /// The kind of record (RecordType) the sync was sending or fetching.
        /// </summary>
        public string RecordType { get; set; }

        #endregion
    }
}
