using System;
using System.Threading.Tasks;

namespace Jalvelix.Agents
{
    public class MailAgent
    {
        public MailAgent()
        {
        }

        public async Task SendAsync(string[] emails, string subject, string body)
        {
            _ = await FormsToolkit.Email.SendAsync(emails, subject, body);
        }
    }
}
