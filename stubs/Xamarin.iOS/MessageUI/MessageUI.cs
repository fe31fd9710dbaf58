// Stand-in for Xamarin.iOS' MessageUI (the iOS host, not served here): the mail composer. This host has no
// mail account, so it cannot send mail.
using System;
using Foundation;
using UIKit;

namespace MessageUI
{
    public enum MFMailComposeResult
    {
        Sent = 2
    }

    public class MFComposeResultEventArgs : EventArgs
    {
        public MFMailComposeViewController Controller { get; }

        public MFMailComposeResult Result { get; }

        public NSError Error { get; }
    }

    public class MFMailComposeViewController : UIViewController
    {
        public static bool CanSendMail => false;

        public event EventHandler<MFComposeResultEventArgs> Finished;

        public void SetSubject(string subject)
        {
        }

        public void SetMessageBody(string body, bool isHtml)
        {
        }

        public void SetToRecipients(string[] recipients)
        {
        }

        public void AddAttachmentData(NSData attachment, string mimeType, string fileName)
        {
        }
    }
}
