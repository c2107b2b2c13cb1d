using System;
using System.Collections.Generic;
using System.Net.Mail;
using BELROREN.CrawlerWeb2.Properties;

namespace BELROREN.CrawlerWeb2.Helpers
{
    /// <summary>
    /// Handle all email related functions and features.
    /// </summary>
    public class EmailHelper
    {
        /// <summary>
        /// Send an email to each of the specified addresses.
        /// </summary>
        /// <param name="mailMessage">Email object</param>
        /// <param name="recipients">MailAddress objects</param>
        public static void SendMail(MailMessage mailMessage, IEnumerable<MailAddress> recipients)
        {
            // Send email
            using (SmtpClient mail = new SmtpClient(Settings.Default.MailServer))
            {
                // Foreach each email
                foreach (MailAddress recipient in recipients)
                {
                    // One send per recipient means each mail shows only that address. A failed
                    // send is swallowed so the remaining recipients are still tried.
                    try
                    {
                        // Append recipient
                        mailMessage.To.Clear();
                        // The message is shared across iterations, so after the loop To holds the
                        // last recipient.
                        mailMessage.To.Add(recipient);

                        // Send emails
                        mail.Send(mailMessage);
                    }
                    catch (Exception) { }
                }
            }
        }
    }
}
