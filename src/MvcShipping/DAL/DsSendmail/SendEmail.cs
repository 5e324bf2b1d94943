/*
 * Wraps one MailMessage through a fixed order of calls. The constructor fills it with a UTF-8
 * subject and body and split recipient lists, Attachments adds files, and SetSmtp sends it. An
 * instance serves one send, because SetSmtp always disposes the message afterwards. Before
 * sending, Relay may swap the SMTP host and port for values named in appSettings.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace CalbeRo.MvcShipping.DAL.DsSendmail
{
    /// <summary>
    /// 发送邮件：先给出收件人、发件人、抄送、密送、标题、正文，再加附件，最后由SetSmtp登录SMTP服务器发出。
    /// 多个地址用逗号或分号隔开；发送失败时抛出异常。
    /// </summary>
    public class SendEmail
    {
        private readonly MailMessage mail = new MailMessage();

        /// <param name="mailTo">收件人</param>
        /// <param name="mailFrom">发件人</param>
        /// <param name="mailCc">抄送</param>
        /// <param name="mailBcc">密送</param>
        /// <param name="subject">标题</param>
        /// <param name="body">正文</param>
        /// <param name="isBodyHtml">正文是否HTML</param>
        public SendEmail(string mailTo, string mailFrom, string mailCc, string mailBcc, string subject, string body, bool isBodyHtml)
        {
            // MailAddress throws on a null, empty or malformed sender, so a bad mailFrom fails the
            // constructor before any recipient is added.
            mail.From = new MailAddress(mailFrom);
            AddAddresses(mail.To, mailTo);
            AddAddresses(mail.CC, mailCc);
            AddAddresses(mail.Bcc, mailBcc);
            mail.Subject = subject;
            mail.SubjectEncoding = Encoding.UTF8;
            mail.Body = body;
            mail.BodyEncoding = Encoding.UTF8;
            mail.IsBodyHtml = isBodyHtml;
        }

        private static void AddAddresses(MailAddressCollection list, string addresses)
        {
            if (string.IsNullOrEmpty(addresses))
                return;
            // Splits on commas and semicolons and trims each piece, so "a; b,,c" yields a, b and
            // c. Whitespace-only pieces are skipped, and a null or empty list adds nothing.
            foreach (string addr in addresses.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (addr.Trim() != "")
                    list.Add(addr.Trim());
            }
        }

        /// <summary>
        /// 添加附件(文件的完整路径)；多个文件用逗号隔开
        /// </summary>
        public void Attachments(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;
            // Only commas separate paths here, so a semicolon stays part of the file name. Each
            // path is trimmed before the Attachment is created.
            foreach (string file in path.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                mail.Attachments.Add(new Attachment(file.Trim()));
            }
        }

        /// <summary>
        /// 登录SMTP服务器并发送邮件
        /// </summary>
        /// <param name="userName">SMTP登录用户</param>
        /// <param name="password">SMTP登录密码</param>
        /// <param name="host">SMTP服务器</param>
        /// <param name="port">端口</param>
        /// <param name="enableSsl">是否SSL</param>
        /// <param name="priority">邮件优先级</param>
        public void SetSmtp(string userName, string password, string host, int port, bool enableSsl, MailPriority priority)
        {
            mail.Priority = priority;
            // Relay runs before SSL, delivery method and credentials are set, so those settings
            // and the login apply to whichever host Relay leaves on the client.
            SmtpClient client = Relay(new SmtpClient(host, port));
            client.EnableSsl = enableSsl;
            client.DeliveryMethod = SmtpDeliveryMethod.Network;
            client.Credentials = new NetworkCredential(userName, password);
            // The message is disposed whether Send succeeds or throws, and a send failure still
            // propagates to the caller.
            try
            {
                client.Send(mail);
            }
            finally
            {
                mail.Dispose();
            }
        }

        /// <summary>
        /// A server that the callers name is reached through Web.config's setting "smtp:<host>"
        /// when it has one: "host" or "host:port" of the server that takes that server's mail.
        /// </summary>
        public static SmtpClient Relay(SmtpClient client)
        {
            string relay = System.Configuration.ConfigurationManager.AppSettings["smtp:" + client.Host];
            if (!string.IsNullOrEmpty(relay))
            {
                // The last colon splits a port off, so "R:N" gives host R and port N, and
                // int.Parse throws when N is not a number. A colon in the first position is not
                // taken as a separator, and the whole text then becomes the host.
                int colon = relay.LastIndexOf(':');
                if (colon > 0)
                {
                    client.Port = int.Parse(relay.Substring(colon + 1).Trim());
                    relay = relay.Substring(0, colon);
                }
                client.Host = relay.Trim();
            }
            return client;
        }
    }
}
