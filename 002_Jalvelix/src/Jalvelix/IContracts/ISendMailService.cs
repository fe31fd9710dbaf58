/*
 * Mail contract in which ComposeMail takes recipients, a subject, an optional body and a bool
 * completion callback, while PrepareEmail adds an HTML flag and optional attachments given as
 * strings.
 */
using System;
using System.Collections.Generic;

namespace Jalvelix.IContracts
{
    public interface ISendMailService
    {
        void ComposeMail(string[] recipients, string subject, string messagebody = null, Action<bool> completed = null);
        void PrepareEmail(string subject, string body, bool html, string[] to, IEnumerable<string> attachments = null);
    }
}
