/*
 * Carries an app message between the database and the app. One constructor copies an EF AppMessage
 * into the item, and the AppMessage property builds a new entity from the item's fields on every
 * read. SymbolForeground and CloudKitTransactionType take no part in either copy, so they keep
 * whatever the caller sets.
 */
using System;
using System.ComponentModel;
using Jalvelix;
using Jalvelix.Repositories;
using Jalvelix.ViewModels;
using Jalvelix.Enums;
using Xamarin.Forms;
using Jalvelix.ViewModels;

namespace Jalvelix.Models {
    public class AppMessageItem : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only if a handler is attached; none of the properties here call
        /// it themselves.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

		bool _IsRead;

		public Guid Id { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public bool IsNotify { get; set; }
        public DateTime NotificationDate { get; set; }
        public int ContentType { get; set; }
        public string LastUpdatedDate { get; set; }
        public bool IsDeleted { get; set; }
        public int CloudKitTransactionType { get; set; }
        public Color SymbolForeground { get; set; }
        public bool IsRead 
		{
            get { return _IsRead; }
            set
            {
				// The equality check only skips a redundant store; no notification follows, so a
				// binding is not told when IsRead changes.
				if (_IsRead != value) {
					_IsRead = value;
				}
            }
        }

        /// <summary>
        /// Leaves every property at its default, for an item built from scratch.
        /// </summary>
        public AppMessageItem()
        {
        }

        /// <summary>
        /// The item of a message as the database holds it.
        /// </summary>
        public AppMessageItem(Jalvelix.EF.Models.AppMessage appMessage)
        {
            // Copies nine fields; appMessage must not be null, since its members are read
            // directly.
            Id = appMessage.Id;
            Title = appMessage.Title;
            Message = appMessage.Message;
            IsNotify = appMessage.IsNotify;
            IsRead = appMessage.IsRead;
            NotificationDate = appMessage.NotificationDate;
            ContentType = appMessage.ContentType;
            LastUpdatedDate = appMessage.LastUpdatedDate;
            IsDeleted = appMessage.IsDeleted;
        }

        /// <summary>
        /// The message as the database holds it.
        /// </summary>
        public Jalvelix.EF.Models.AppMessage AppMessage => new Jalvelix.EF.Models.AppMessage
        {
            Id = Id,
            Title = Title,
            Message = Message,
            IsNotify = IsNotify,
            IsRead = IsRead,
            NotificationDate = NotificationDate,
            ContentType = ContentType,
            LastUpdatedDate = LastUpdatedDate,
            IsDeleted = IsDeleted,
        };
    }
}
