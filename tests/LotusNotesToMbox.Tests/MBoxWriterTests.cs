/*
 * Tests that build .eml files with Chilkat and pass them to MBoxWriter, then read back the mbox
 * text. Each test gets its own folder from NewFolder, adds messages by file path and must call
 * SaveMBox before reading the file. The tests check three things: the "From" separator line and
 * its date format, that Append mode keeps earlier messages, and how a missing input file is
 * reported.
 */
using System;
using System.Globalization;
using System.IO;
using CHILKATMAILLib2;
using MBoxLibrary;
using Xunit;
using static LotusNotesToMbox.Tests.TestData;

namespace LotusNotesToMbox.Tests
{
    public class MBoxWriterTests
    {
        /// <summary>
        /// Writes a fixed test mail to "&lt;subject&gt;.eml" in the folder and returns that path.
        /// Every mail shares the same sender and date, so only the subject and body tell two of
        /// them apart.
        /// </summary>
        private static string SaveEml(string folder, string subject)
        {
            ChilkatEmail2 mail = new ChilkatEmail2Class();
            mail.subject = subject;
            mail.From = "alice@example.org";
            mail.AddMultipleTo("bob@example.org,carol@example.org");
            mail.Body = "Body of " + subject;
            mail.LocalDate = new DateTime(2024, 3, 1, 9, 30, 0);
            string path = Path.Combine(folder, subject + ".eml");
            // SaveEml returns 1 on success, so a failed write stops the test here rather than
            // later inside the writer.
            Assert.Equal(1, mail.SaveEml(path));
            return path;
        }

        [Fact]
        public void WritesEachEmlMessageAfterAFromLine()
        {
            string folder = NewFolder();
            string mboxPath = Path.Combine(folder, "Inbox.mbox");
            MBoxWriter writer = new MBoxWriter(mboxPath, MBoxMode.Create);

            // The separator's month stays English under another culture.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under de-DE, culture-aware formatting would give German day and month names such as
            // "Fr" and "Mär". The finally block puts back the culture so that later tests run
            // unchanged.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // An empty string from AddMailFromPath means the message was added; the failure
                // test below shows what a non-empty result means.
                Assert.Equal("", writer.AddMailFromPath(SaveEml(folder, "First")));
                Assert.Equal("", writer.AddMailFromPath(SaveEml(folder, "Second")));
            }
            finally { CultureInfo.CurrentCulture = culture; }
            writer.SaveMBox();

            string mbox = File.ReadAllText(mboxPath);
            Assert.Equal(2, Messages(mbox));
            // The sender and the LocalDate set in SaveEml give this line: 2024-03-01 09:30 becomes
            // "Fri Mar 1 09:30:00 2024", with the day not padded to two digits.
            Assert.StartsWith("From alice@example.org Fri Mar 1 09:30:00 2024", mbox);
            Assert.Contains("Subject: First", mbox);
            Assert.Contains("Subject: Second", mbox);
        }

        [Fact]
        public void AppendModeKeepsTheMessagesAlreadyThere()
        {
            string folder = NewFolder();
            string mboxPath = Path.Combine(folder, "Inbox.mbox");
            MBoxWriter first = new MBoxWriter(mboxPath, MBoxMode.Create);
            first.AddMailFromPath(SaveEml(folder, "First"));
            first.SaveMBox();

            // This second writer opens the file the first one already saved. A count of 2
            // afterwards shows that Append adds to the file and does not replace it.
            MBoxWriter second = new MBoxWriter(mboxPath, MBoxMode.Append);
            second.AddMailFromPath(SaveEml(folder, "Second"));
            second.SaveMBox();

            Assert.Equal(2, Messages(File.ReadAllText(mboxPath)));
        }

        [Fact]
        public void AMissingEmlFileGivesTheErrorText()
        {
            string folder = NewFolder();
            MBoxWriter writer = new MBoxWriter(Path.Combine(folder, "Inbox.mbox"), MBoxMode.Create);

            string error = writer.AddMailFromPath(Path.Combine(folder, "missing.eml"));
            // SaveMBox is still called after the failed add, so a writer that has recorded an
            // error must still save without throwing.
            writer.SaveMBox();

            Assert.NotEqual("", error);
            // The returned text and ErrorMessage must be the same value, so a caller can use
            // either one.
            Assert.Equal(error, writer.ErrorMessage);
        }
    }
}
