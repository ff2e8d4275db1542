using System;
using System.Data.Linq;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using Microsoft.Exchange.WebServices.Autodiscover;
using Microsoft.Exchange.WebServices.Data;

namespace Main
{
    public static class ControlFunctions
    {
        /// <summary>
        ///  Address: Email Address of the person you want to send mail.
        ///  Subject: Subject of the mail to be sent.
        ///  Body: Body of the mail to be sent.  
        ///  CompanyName: Company whose info account is used to send the email.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <param name="companyName"></param>
        public static bool SendEMail(string address, string subject, string body, string companyName)
        {
            try
            {
                MailClass mailClass = new MailClass(address, subject, body, companyName);
                Thread trMail = new Thread(mailClass.SendMail);
                trMail.Start();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void SendSMS(string Phone, string Message)
        {
            System.Net.WebClient req = new System.Net.WebClient();
            req.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR1.0.3705;)");
            req.QueryString.Add("user", "YOUR_SMS_USER");
            req.QueryString.Add("password", "YOUR_SMS_PASSWORD");
            req.QueryString.Add("api_id", "YOUR_SMS_API_ID");
            req.QueryString.Add("to", Phone);
            req.QueryString.Add("text", Message);
            string baseurl = System.Configuration.ConfigurationManager.AppSettings["SmsGatewayUrl"];
            System.IO.Stream stream = req.OpenRead(baseurl);
            System.IO.StreamReader sr = new System.IO.StreamReader(stream);
            string result = sr.ReadToEnd();
            stream.Close();
            sr.Close();
        }

        public class MailClass
        {
            private string _address;
            private string _subject;
            private string _body;
            private string _companyName;

            private string getInfoAddress(string companyName)
            {
                PelraRelMainDataContext db = new PelraRelMainDataContext();
                var eMailAddress = from u in db.Users
                                   where (((u.name == "PELRAREL") && (u.surname == "INFO")) && (u.company == companyName))
                                   select u.email;

                return eMailAddress.SingleOrDefault();
            }

            private string getInfoPassword(string companyName)
            {
                PelraRelMainDataContext db = new PelraRelMainDataContext();
                var ePassword = from u in db.Users
                                where (((u.name == "PELRAREL") && (u.surname == "INFO")) && (u.company == companyName))
                                select u.password;

                return ePassword.SingleOrDefault();
            }

            public MailClass(string address, string subject, string body, string companyName)
            {
                _address = address;
                _subject = subject;
                _body = body;
                _companyName = companyName;
            }

            private static bool RedirectionUrlValidationCallback(string redirectionUrl)
            {
                bool result = false;

                Uri redirectionUri;
                if (Uri.TryCreate(redirectionUrl, UriKind.Absolute, out redirectionUri)
                    && redirectionUri.Scheme == Uri.UriSchemeHttps)
                {
                    result = true;
                }

                return result;
            }

            public void SendMail()
            {
                // This runs on a thread of its own, where an exception would end the whole site:
                // a missing info account or a failed send is written to the server's error output.
                try
                {
                    // Configure the ExchangeService object with credentials and Autodiscover to find the EWS URL.
                    ExchangeService service = new ExchangeService(ExchangeVersion.Exchange2010_SP1);
                    service.Credentials = new WebCredentials(getInfoAddress(_companyName), getInfoPassword(_companyName)); //account credentials

                    //Get autodiscover URL.
                    service.AutodiscoverUrl(getInfoAddress(_companyName), RedirectionUrlValidationCallback);

                    // Create an e-mail message
                    EmailMessage message = new EmailMessage(service);
                    message.Subject = _subject; // subject of the e-mail
                    message.Body = _body; // body of the message          

                    // Add the recipient of the e-mail
                    message.ToRecipients.Add(_address);

                    //Send an e-mail message and also save a copy
                    message.SendAndSaveCopy();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
        }
    }
}
