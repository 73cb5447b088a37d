/*
 * Builds an HTML mail from four settable properties and sends it through an SmtpClient made
 * without arguments, so server and credentials come from the application configuration.
 * CreateInstance only returns an empty instance, so the properties must be set before Send.
 */
using System.Net.Mail;
using System.Text;

namespace SollaDor.Common
{
    /// <summary>
    /// An HTML mail sent through the SMTP server of the site's Web.config
    /// (system.net/mailSettings/smtp).
    /// </summary>
    public class EMail
    {
        public string From { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }

        public static EMail CreateInstance()
        {
            return new EMail();
        }

        public void Send()
        {
            // From and To must be non-empty address strings here, or the MailMessage constructor
            // throws.
            using (MailMessage message = new MailMessage(From, To, Subject, Body))
            using (SmtpClient client = new SmtpClient())
            {
                message.IsBodyHtml = true;
                message.SubjectEncoding = Encoding.UTF8;
                message.BodyEncoding = Encoding.UTF8;
                client.Send(message);
            }
        }
    }
}
