/*
 * Holds one in-app message as a row of AppMessages. Its TransmitStatus is reset to 0 by
 * DatabaseContext whenever an edit is saved outside the iCloud sync.
 */
using System;

namespace Jalvelix.EF.Models
{
    public class AppMessage
    {
        public Guid Id { get; set; }
        public string Title { get; set; } 
        public string Message { get; set; } 
        public bool IsNotify { get; set; } 
        public bool IsRead { get; set; } 
        public System.DateTime NotificationDate { get; set; } 
        public int ContentType { get; set; } 
        public string LastUpdatedDate { get; set; } 
        public bool IsDeleted { get; set; } 

        /// <summary>
        /// 1 once the iCloud sync has sent the message, 0 until then.
        /// </summary>
        public int TransmitStatus { get; set; }
    }
}
