/*
 * Sends HTML email over SMTP using settings kept in static properties. SetConfigration stores the
 * host, account, password and sender name, and every later Send reads them, so it must be called
 * first.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace Draveza.ClassLib
{
    public static class SendMail
    {
        private static string Host { get; set; }
        private static string Email { get; set; }
        private static string Password { get; set; }
        private static string Sender { get; set; }
        public static void SetConfigration(string Host, string Email, string Password, string Sender)
        {
            SendMail.Host = Host;
            SendMail.Email = Email;
            SendMail.Password = Password;
            SendMail.Sender = Sender;
        }
        public static bool Send(string email, string subject, string content, List<string> attachments = null)
        {
            try
            {
                // Uses port 587 with SSL and logs in with the stored Email and Password.
                var smtpClient = new SmtpClient
                {
                    Host = SendMail.Host,
                    Port = 587,
                    EnableSsl = true,
                    Credentials = new NetworkCredential(SendMail.Email, SendMail.Password)
                };
                // Email is also the From address, shown with Sender as its display name.
                MailAddress from = new MailAddress(SendMail.Email, SendMail.Sender);
                MailAddress to = new MailAddress(email);
                MailMessage message = new MailMessage(from, to)
                {
                    Subject = subject,
                    Body = content,
                    IsBodyHtml = true
                };
                if (attachments != null)
                {
                    foreach (var item in attachments)
                    {
                        // Each attachments entry is passed to Attachment as a file path.
                        message.Attachments.Add(new Attachment(item));
                    }
                }
                smtpClient.Send(message);
                return true;
            }
            catch
            {
                // Any failure, such as a bad address, an unreadable attachment path or an SMTP
                // error, returns false instead of throwing.
                return false;
            }
        }
    }
}
