using System;

namespace Jalvelix.Exceptions
{
    /// <summary>
    /// iCloud refused a record: its message begins with the record's name in brackets.
    /// </summary>
    public class CloudKitDataValidation : Exception
    {
        public CloudKitDataValidation(string cloudKitErrorMessage) : base(cloudKitErrorMessage)
        {
            CloudKitErrorMessage = cloudKitErrorMessage;
        }

        public string CloudKitErrorMessage { get; }
    }
}
