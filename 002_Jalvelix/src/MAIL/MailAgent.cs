/*
 * Passes recipients, subject and body to the ISendMailService that Xamarin.Forms'
 * DependencyService resolves on each send.
 */
using System;
using System.Threading.Tasks;
using Jalvelix.IContracts;
using Xamarin.Forms;

namespace Jalvelix.Agents
{
    public class MailAgent
    {
        public MailAgent()
        {
        }

        public async Task SendAsync(string[] emails, string subject, string body)
        {
            DependencyService.Get<ISendMailService>().ComposeMail(emails, subject, body);
        }
    }
}
