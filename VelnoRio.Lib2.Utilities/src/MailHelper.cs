using System;
using System.Text;
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace VelnoRio.Lib2.Utilities
{
    /// <summary>
    /// Every method here is static and reports failure through the shared MailHelperErrorMessage
    /// field, so concurrent callers can overwrite each other's message.
    /// </summary>
    public class MailHelper
    {
        /// <summary>
        /// Utilizarlo to get the error message generated from any methods.
        /// </summary>
        public static string MailHelperErrorMessage = string.Empty;

        /// <summary>
        /// Check if the mail address is Valid.
        /// </summary>
        /// <param name="mail"></param>
        /// <returns></returns>
        public static bool IsValidMail(string mail)
        {
            Regex emailRegex = new Regex("^([\\w\\-\\.]+)@((\\[([0-9]{1,3}\\.){3}[0-9]{1,3}\\])|(([\\w\\-]+\\.)+)([a-zA-Z]{2,}))$", RegexOptions.IgnoreCase);
            // A null mail makes IsMatch throw rather than return false.
            return emailRegex.IsMatch(mail);        
        }

        /// <summary>
        /// Create a MailMessage object to send a single mail from
        /// </summary>
        /// <param name="mailTo">mail to</param>
        /// <param name="mailCC">mail carboncoipia</param>
        /// <param name="mailBCC">mail bcc</param>
        /// <param name="mailFrom">mail from</param>
        /// <param name="mailSubj">mail subj</param>
        /// <param name="mailBody">mail body</param>        
        public static MailMessage CreateSingleAddressMailMessage(string mailTo,                       
            string mailCC, string mailBCC, 
            string mailFrom, string mailSubj, 
            string mailBody)
        {
            // Defaults the body to HTML; call the overload with false for plain text.
            return CreateSingleAddressMailMessage(mailTo, mailCC, mailBCC,
                mailFrom, mailSubj, mailBody, true);
        }        
        /// <summary>
        /// Create a MailMessage object to send a single mail from
        /// </summary>
        /// <param name="mailTo">mail to</param>
        /// <param name="mailCC">mail carboncoipia</param>
        /// <param name="mailBCC">mail bcc</param>
        /// <param name="mailFrom">mail from</param>
        /// <param name="mailSubj">mail subj</param>
        /// <param name="mailBody">mail body</param>
        /// <param name="isBodyHTML">mail encoding HTML</param>        
        public static MailMessage CreateSingleAddressMailMessage(string mailTo,
            string mailCC, string mailBCC,
            string mailFrom, string mailSubj, string mailBody, bool isBodyHTML)
        {
            MailMessage mail = null;
            try
            {
                // Both MailAddress objects are built only to parse the addresses, so a malformed
                // To or From throws here and the method returns null.
                MailAddress maTo = new MailAddress(mailTo);
                MailAddress maFrom = new MailAddress(mailFrom);

                // The MailMessage is built from the raw strings, not from the parsed maTo and
                // maFrom.
                mail = new MailMessage(mailFrom, mailTo);

                //Bcc
                if (!string.IsNullOrEmpty(mailBCC))
                {
                    // Cc and Bcc each take exactly one address; an empty or null string skips the
                    // field, a malformed one sends the whole call to the catch.
                    MailAddress maBcc = new MailAddress(mailBCC);
                    mail.Bcc.Add(maBcc);
                }

                //Cc
                if (!string.IsNullOrEmpty(mailCC))
                {
                    MailAddress maCc = new MailAddress(mailCC);
                    mail.CC.Add(maCc);
                }

                //Body
                mail.Body = mailBody;
                mail.Subject = mailSubj;
                // UTF-8 covers the body only; the subject keeps the default encoding.
                mail.BodyEncoding = Encoding.UTF8;   
                //Html body
                mail.IsBodyHtml = isBodyHTML;

                return mail;
            }
            catch (Exception ex)
            {
                // A null return always means failure; the reason stays in MailHelperErrorMessage
                // until the next error overwrites it.
                MailHelperErrorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Create a MailMessage object to send a mail from to multiple destinators
        /// </summary>
        /// <param name="mailTo">mail to</param>
        /// <param name="mailCC">mail carboncoipia</param>
        /// <param name="mailBCC">mail bcc</param>
        /// <param name="mailFrom">mail from</param>
        /// <param name="mailSubj">mail subj</param>
        /// <param name="mailBody">mail body</param>
        public static MailMessage CreateMultiAddressMailMessage(string[] mailTo,
            string[] mailCC, string[] mailBCC,
            string mailFrom, string mailSubj, string mailBody)
        {
            // Same HTML default as the single-address overload.
            return CreateMultiAddressMailMessage(mailTo, mailCC, mailBCC, 
                mailFrom, mailSubj, mailBody, true);
        }
        /// <summary>
        /// Create a MailMessage object to send a mail from to multiple destinators
        /// </summary>
        /// <param name="mailTo">mail to</param>
        /// <param name="mailCC">mail carboncoipia</param>
        /// <param name="mailBCC">mail bcc</param>
        /// <param name="mailFrom">mail from</param>
        /// <param name="mailSubj">mail subj</param>
        /// <param name="mailBody">mail body</param>
        /// <param name="isBodyHTML">mail encoding HTML</param>      
        public static MailMessage CreateMultiAddressMailMessage(string[] mailTo,
            string[] mailCC, string[] mailBCC,
            string mailFrom, string mailSubj, 
            string mailBody, bool isBodyHTML)
        {
            MailMessage mail = null;
            try
            {
                // Unlike the single-address version, a null or entirely empty To array is accepted
                // here and yields a message with no recipients.
                mail = new MailMessage();
                //Mailfrom
                mail.From = new MailAddress(mailFrom);
                //Destinator to
                if (mailTo != null)
                {
                    if (mailTo.Length > 0)
                    {
                        for (int i = 0; i < mailTo.Length; i++)
                        {
                            // Null or empty entries are skipped silently, but one malformed entry
                            // aborts the whole build and returns null.
                            if (!string.IsNullOrEmpty(mailTo[i]))
                            {
                                mail.To.Add(new MailAddress(mailTo[i]));
                            }
                        }
                    }
                }
                //Destinator Cc
                if (mailCC != null)
                {
                    if (mailCC.Length > 0)
                    {
                        for (int i = 0; i < mailCC.Length; i++)
                        {
                            if (!string.IsNullOrEmpty(mailCC[i]))
                            {
                                mail.CC.Add(new MailAddress(mailCC[i]));
                            }
                        }
                    }
                }
                //Destinator Bcc
                if (mailBCC != null)
                {
                    if (mailBCC.Length > 0)
                    {
                        for (int i = 0; i < mailBCC.Length; i++)
                        {
                            if (!string.IsNullOrEmpty(mailBCC[i]))
                            {
                                mail.Bcc.Add(new MailAddress(mailBCC[i]));
                            }
                        }
                    }
                }
                //Mail body and mail subj
                mail.Body = mailBody;
                mail.Subject = mailSubj;
                mail.BodyEncoding = Encoding.UTF8;
                //Html body
                mail.IsBodyHtml = isBodyHTML;
                return mail;
            }
            catch (Exception ex)
            {
                MailHelperErrorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Send the mail. Has no authentication, only with old methods
        /// </summary>
        /// <param name="mail">MailMessage object</param>
        /// <param name="host">SMTP host</param>
        [Obsolete("METODO OBSOLETO: USARE NUOVO SMTP CON ID E PSW", false)]
        public static bool SendMailMessage(MailMessage mail, string host)
        {
            // Port 25 and SmtpClient's own timeout of 100 seconds, in milliseconds: it covers the
            // whole send.
            return SendMailMessage(mail, host, 25, 100000);
        }
        /// <summary>
        /// Send the mail. Has no authentication, only with old methods
        /// </summary>
        /// <param name="mail">MailMessage object</param>
        /// <param name="host">SMTP host</param>
        /// <param name="hostport">SMTP host port (default = 25)</param>
        /// <param name="timeout">Timeout of the whole send in milliseconds (default = 100000)</param>
        [Obsolete("METODO OBSOLETO: USARE NUOVO SMTP CON ID E PSW", false)]
        public static bool SendMailMessage(MailMessage mail, string host, int hostport, int timeout)
        {
            try
            {
                // Sends with the current Windows user's default network credentials and no SSL.
                SmtpClient mailClient = new SmtpClient(host);
                System.Net.NetworkCredential myDefaultCredentials = System.Net.CredentialCache.DefaultNetworkCredentials;
                mailClient.Credentials = myDefaultCredentials;
                // Timeout is in milliseconds and covers the whole synchronous Send, not only the
                // connect.
                mailClient.Timeout = timeout;
                mailClient.Port = hostport;
                // Returns false on any failure, including a null mail or host; the reason goes to
                // MailHelperErrorMessage.
                mailClient.Send(mail);
                return true;
            }
            catch (Exception ex)
            {
                MailHelperErrorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Send the mail. With ID and PSW
        /// </summary>
        /// <param name="mail">MailMessage object</param>
        /// <param name="host">SMTP host</param>
        /// <param name="hostport">SMTP host port (default = 25)</param>
        /// <param name="id">Id del mail di chi invia</param>
        /// <param name="psw">Password del id</param>
        /// <param name="timeout">Timeout of the whole send in milliseconds (default = 100000)</param>
        public static bool SendMailMessage(MailMessage mail, string host, int hostport, string id, string psw, int timeout)
        {
            try
            {
                SmtpClient mailClient = new SmtpClient(host);
                // Must be set before Credentials, because setting UseDefaultCredentials afterwards
                // resets Credentials.
                mailClient.UseDefaultCredentials = false;
                System.Net.NetworkCredential basicAuthenticationInfo =
                new System.Net.NetworkCredential(id, psw);
                mailClient.Credentials = basicAuthenticationInfo;
                mailClient.Timeout = timeout;
                mailClient.Port = hostport;
                // SSL is always on in this overload, so the server must accept STARTTLS on the
                // given port.
                mailClient.EnableSsl = true;
                mailClient.Send(mail);
                return true;
            }
            catch (Exception ex)
            {
                MailHelperErrorMessage = ex.Message;
                return false;
            }
        }
    }
}
