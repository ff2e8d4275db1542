// Stand-in for the Exchange Web Services managed API and the Exchange server behind it, which can't be
// had here. It has only what MailClass calls: autodiscovery accepts only a usable e-mail address, and
// SendAndSaveCopy hands the message, from the autodiscovered mailbox, to System.Net.Mail, which the
// application's configuration (mailSettings) delivers. Mono's SmtpClient reads neither deliveryMethod
// nor the pickup folder from it, and takes only an absolute folder, so both are set here;
// |DataDirectory| in the folder stands for the application's data directory.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net.Configuration;
using System.Net.Mail;
using Microsoft.Exchange.WebServices.Autodiscover;

namespace Microsoft.Exchange.WebServices.Autodiscover
{
    public sealed class AutodiscoverService
    {
        /// <summary>The mailbox of a usable e-mail address; throws as a failed autodiscovery does.</summary>
        public MailAddress GetMailbox(string emailAddress)
        {
            try
            {
                return new MailAddress(emailAddress);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("The Autodiscover service couldn't be located for '" + emailAddress + "'.", ex);
            }
        }
    }
}

namespace Microsoft.Exchange.WebServices.Data
{
    public enum ExchangeVersion { Exchange2010_SP1 }

    public delegate bool AutodiscoverRedirectionUrlValidationCallback(string redirectionUrl);

    public class ExchangeCredentials
    {
    }

    public sealed class WebCredentials : ExchangeCredentials
    {
        public WebCredentials(string username, string password) { }
    }

    public sealed class ExchangeService
    {
        public ExchangeService(ExchangeVersion requestedServerVersion) { }

        public ExchangeCredentials Credentials { get; set; }
        internal MailAddress Mailbox { get; private set; }

        public void AutodiscoverUrl(string emailAddress, AutodiscoverRedirectionUrlValidationCallback validateRedirectionUrlCallback)
        {
            Mailbox = new AutodiscoverService().GetMailbox(emailAddress);
        }
    }

    public sealed class MessageBody
    {
        public string Text { get; set; }
        public static implicit operator MessageBody(string text) { return new MessageBody { Text = text }; }
    }

    public sealed class EmailAddressCollection : List<string>
    {
    }

    public sealed class EmailMessage
    {
        private readonly ExchangeService service;

        public EmailMessage(ExchangeService service)
        {
            this.service = service;
            ToRecipients = new EmailAddressCollection();
        }

        public string Subject { get; set; }
        public MessageBody Body { get; set; }
        public EmailAddressCollection ToRecipients { get; private set; }

        public void SendAndSaveCopy()
        {
            if (service.Mailbox == null)
                throw new InvalidOperationException("The Url property on the ExchangeService object must be set.");
            using (MailMessage message = new MailMessage { From = service.Mailbox, Subject = Subject, Body = Body == null ? null : Body.Text })
            using (SmtpClient client = new SmtpClient())
            {
                foreach (string recipient in ToRecipients)
                    message.To.Add(recipient);
                SmtpSection smtp = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                client.DeliveryMethod = smtp.DeliveryMethod;
                if (smtp.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
                {
                    string folder = smtp.SpecifiedPickupDirectory.PickupDirectoryLocation;
                    if (folder.StartsWith("|DataDirectory|"))
                        folder = Path.Combine((string)AppDomain.CurrentDomain.GetData("DataDirectory"), folder.Substring("|DataDirectory|".Length));
                    client.PickupDirectoryLocation = Directory.CreateDirectory(folder).FullName;
                }
                client.Send(message);
            }
        }
    }
}
