using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrinoVex.UIFramework
{
    public class LinkEventArgs : EventArgs
    {
        public LinkEventArgs(string link)
        {
            Link = link;
        }

        public string Link { get; private set; }
    }

    /// <summary>
    /// The welcome screen: its first link raises SendProductLinkEvent, its second SendHelpLinkEvent.
    /// </summary>
    public class WelCome : UserControl
    {
        public delegate void SendEventHandler(object sender, LinkEventArgs e);
        public event SendEventHandler SendProductLinkEvent;
        public event SendEventHandler SendHelpLinkEvent;

        private readonly LinkLabel m_firstLink = new LinkLabel();
        private readonly LinkLabel m_secondLink = new LinkLabel();

        public WelCome()
        {
            m_firstLink.Location = new Point(40, 40);
            m_secondLink.Location = new Point(40, 80);
            foreach (LinkLabel link in new[] { m_firstLink, m_secondLink })
            {
                link.AutoSize = true;
                Controls.Add(link);
            }
            m_firstLink.LinkClicked += (sender, e) => SendProductLinkEvent?.Invoke(this, new LinkEventArgs(FirstLink));
            m_secondLink.LinkClicked += (sender, e) => SendHelpLinkEvent?.Invoke(this, new LinkEventArgs(m_secondLink.Text));
        }

        public string FirstLink { get; set; }

        public string FirstLinkText
        {
            get { return m_firstLink.Text; }
            set { m_firstLink.Text = value; }
        }

        public string SecondLinkText
        {
            get { return m_secondLink.Text; }
            set { m_secondLink.Text = value; }
        }
    }
}
