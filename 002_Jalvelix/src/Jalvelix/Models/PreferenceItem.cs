/*
 * Carries one preference: its id, its type and value as ints, its sync state, its last-updated
 * text, a deleted flag and the name it is shown under.
 */
using System;
using Jalvelix.Enums;
using System.Runtime.CompilerServices;

namespace Jalvelix.Models
{
    public class PreferenceItem
    {
        private Guid _Id;
        /// <summary>
        /// The preference's kind and its value are plain ints, with no check that they match an
        /// enum member.
        /// </summary>
        private int _PreferenceType;
        private int _Value;
        private int _CloudKitTransactionType;
        /// <summary>
        /// The last-updated date is held as text, not as a DateTime.
        /// </summary>
        private string _LastUpdatedDate;
        private bool _IsDeleted;

        #region Properties

        public Guid Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Id = value; }
        }

        public int PreferenceType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _PreferenceType = value; }
        }

        public int Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Value = value; }
        }

        public int CloudKitTransactionType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _CloudKitTransactionType = value; }
        }

        public string LastUpdatedDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _LastUpdatedDate = value; }
        }

        public bool IsDeleted
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _IsDeleted = value; }
        }

        /// <summary>
        /// The name the preference is shown under.
        /// </summary>
        public string Display { get; set; }
        #endregion
    }
}
