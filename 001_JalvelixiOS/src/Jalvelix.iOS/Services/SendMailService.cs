/*
 * Opens the iOS mail composer over the key window's root view controller, filled in with subject,
 * body and recipients. ComposeMail uses a plain-text body and reports through its callback whether
 * the mail was sent. PrepareEmail forwards to ShowDraft with no cc or bcc, and ShowDraft can use
 * an HTML body and add attachments. When the device cannot send mail, both methods return without
 * showing anything, and the ComposeMail callback is not called.
 */
using System;
using System.Collections.Generic;
using UIKit;
using Jalvelix.IContracts;
using Jalvelix.iOS.Services;
using MessageUI;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(SendMailService))]

namespace Jalvelix.iOS.Services
{
    public class SendMailService : ISendMailService
    {
        public void ComposeMail(string[] recipients, string subject, string messagebody = null, Action<bool> completed = null)
        {
            // CanSendMail is false when no mail account is set up on the device.
            if (MFMailComposeViewController.CanSendMail)
            {
                var vc = UIApplication.SharedApplication.KeyWindow.RootViewController;

                var mailController = new MFMailComposeViewController();

                mailController.SetSubject(subject);
                mailController.SetMessageBody(messagebody, false);
                mailController.SetToRecipients(recipients);
                // The composer is dismissed here. The callback gets true only for Sent, so Saved,
                // Cancelled and Failed all report false.
                mailController.Finished += (object sender, MFComposeResultEventArgs e) => {
                    e.Controller.DismissViewController(true, null);

                    if (e.Error != null)
                    {
                    };

                    if (completed != null)
                        completed(e.Result == MFMailComposeResult.Sent);
                };

                // A form sheet shows centered on a wide screen and fills the screen on a compact
                // one.
                mailController.ModalPresentationStyle = UIModalPresentationStyle.FormSheet;
                vc.PresentViewController(mailController, true, null);
            }
        }

        public void PrepareEmail(string subject, string body, bool html, string[] to, IEnumerable<string> attachments = null)
        {
            ShowDraft(subject, body, html, to, null, null, attachments);
        }

        public void ShowDraft(string subject, string body, bool html, string[] to, string[] cc, string[] bcc, IEnumerable<string> attachments = null)
        {
            if (!MFMailComposeViewController.CanSendMail)
                return;
            var vc = UIApplication.SharedApplication.KeyWindow.RootViewController;
            var email = new MFMailComposeViewController();

            email.SetMessageBody(body, html);
            email.SetSubject(subject);
            email.SetToRecipients(to);
            if (attachments != null)
                foreach (var item in attachments)
                {
                    // Each item goes through GetRawDataFromUrl and is attached as image/jpeg named
                    // image.jpg, whatever its source.
                    email.AddAttachmentData(vc.GetRawDataFromUrl(item), "image/jpeg", "image.jpg");
                }
                    
                // This handler only dismisses the composer, and ShowDraft reports no result to its
                // caller.
                email.Finished += (object sender, MFComposeResultEventArgs e) => {
                e.Controller.DismissViewController(true, null);
            };

            email.ModalPresentationStyle = UIModalPresentationStyle.FormSheet;
            vc.PresentViewController(email, true, null);
        }
    }
}
