using System;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// One mail sent through the company's SMTP server, logging in as the sender with its password
    /// (server, sender and password come from the company's SendMail.xml).
    /// </summary>
    public class SendMail
    {
        private readonly string _to;
        private readonly string _from;
        private readonly string _body;
        private readonly string _subject;
        private readonly string _password;
        private readonly string _server;

        public SendMail(string strTo, string strFrom, string strBody, string strSubject, string strPassword, string strMailServer)
        {
            _to = strTo;
            _from = strFrom;
            _body = strBody;
            _subject = strSubject;
            _password = strPassword;
            _server = strMailServer;
        }

        /// <summary>
        /// 发送邮件; a failure throws.
        /// </summary>
        public void Send()
        {
            using (MailMessage message = new MailMessage(_from, _to, _subject, _body))
            {
                message.BodyEncoding = Encoding.UTF8;
                message.SubjectEncoding = Encoding.UTF8;
                SmtpClient client = new SmtpClient(_server);
                client.Credentials = new NetworkCredential(_from, _password);
                client.Send(message);
            }
        }
    }
}
