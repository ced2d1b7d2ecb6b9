// Stand-in for Chilkat's mail COM library (CHILKATMAILLib2), which no package registry serves.
// It keeps only the members that MBoxWriter and NSFReader call, and hands the MIME work to MimeKit.
using System;
using System.IO;
using System.Text;
using MimeKit;

namespace CHILKATMAILLib2
{
    /// <summary>
    /// The mail object as the code declares it; ChilkatEmail2Class creates it.
    /// </summary>
    public interface ChilkatEmail2
    {
        string subject { get; set; }
        string From { get; set; }
        string FromAddress { get; }
        string Body { get; set; }
        DateTime LocalDate { get; set; }
        string LastErrorText { get; }
        int AddMultipleTo(string commaSeparatedAddresses);
        int AddMultipleCC(string commaSeparatedAddresses);
        int AddMultipleBcc(string commaSeparatedAddresses);
        void AddFileAttachment(string path);
        int SaveEml(string path);
        int LoadEml(string path);
        int HasHtmlBody();
        string GetHtmlBody();
        void SetHtmlBody(string html);
        string GetMime();
    }

    public class ChilkatEmail2Class : ChilkatEmail2
    {
        private MimeMessage m_message = new MimeMessage();
        private BodyBuilder m_body = new BodyBuilder();
        private string m_lastErrorText = "";

        public string subject
        {
            get { return m_message.Subject; }
            set { m_message.Subject = value; }
        }

        public string From
        {
            get { return m_message.From.ToString(); }
            set { m_message.From.Clear(); AddList(m_message.From, value); }
        }

        public string FromAddress
        {
            get
            {
                foreach (MailboxAddress mailbox in m_message.From.Mailboxes)
                {
                    return mailbox.Address;
                }
                return "";
            }
        }

        public string Body
        {
            get { return m_body.TextBody ?? ""; }
            set { m_body.TextBody = value; }
        }

        public DateTime LocalDate
        {
            get { return m_message.Date.LocalDateTime; }
            set { m_message.Date = value; }
        }

        public string LastErrorText
        {
            get { return m_lastErrorText; }
        }

        public int AddMultipleTo(string commaSeparatedAddresses)
        {
            return AddList(m_message.To, commaSeparatedAddresses);
        }

        public int AddMultipleCC(string commaSeparatedAddresses)
        {
            return AddList(m_message.Cc, commaSeparatedAddresses);
        }

        public int AddMultipleBcc(string commaSeparatedAddresses)
        {
            return AddList(m_message.Bcc, commaSeparatedAddresses);
        }

        public void AddFileAttachment(string path)
        {
            m_body.Attachments.Add(path);
        }

        public int SaveEml(string path)
        {
            try
            {
                Build().WriteTo(FormatOptions.Default, path);
                return 1;
            }
            catch (Exception ex)
            {
                m_lastErrorText = ex.Message;
                return 0;
            }
        }

        public int LoadEml(string path)
        {
            try
            {
                m_message = MimeMessage.Load(path);
                m_body = new BodyBuilder { TextBody = m_message.TextBody, HtmlBody = m_message.HtmlBody };
                foreach (MimeEntity attachment in m_message.Attachments)
                {
                    m_body.Attachments.Add(attachment);
                }
                return 1;
            }
            catch (Exception ex)
            {
                m_lastErrorText = ex.Message;
                return 0;
            }
        }

        public int HasHtmlBody()
        {
            return m_body.HtmlBody != null ? 1 : 0;
        }

        public string GetHtmlBody()
        {
            return m_body.HtmlBody;
        }

        public void SetHtmlBody(string html)
        {
            m_body.HtmlBody = html;
        }

        public string GetMime()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Build().WriteTo(stream);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private MimeMessage Build()
        {
            m_message.Body = m_body.ToMessageBody();
            return m_message;
        }

        /// <summary>
        /// Adds each comma-separated entry that parses as an address; the others are left out.
        /// </summary>
        private static int AddList(InternetAddressList list, string commaSeparatedAddresses)
        {
            foreach (string entry in (commaSeparatedAddresses ?? "").Split(','))
            {
                InternetAddressList parsed;
                if (entry.Trim() != "" && InternetAddressList.TryParse(entry.Trim(), out parsed))
                {
                    list.AddRange(parsed);
                }
            }
            return 1;
        }
    }
}
