/*
 * End-to-end tests of NSFReader that build a test database from text fragments, export it and
 * inspect the mbox files it writes. As the assertions use it, MBoxes gives one pair per file: the
 * file name and then its text. Messages counts the messages in that text. Some tests subscribe to
 * the reader's count and path events and check the last value each one raised. The tests cover the
 * flat layout and the folder-hierarchy layout, inline images, the non-mail views, and input that
 * is not a database.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PrinoVex;
using Xunit;
using static LotusNotesToMbox.Tests.TestData;

namespace LotusNotesToMbox.Tests
{
    public class NSFReaderTests
    {
        [Fact]
        public void EmailExportsDefaultViewAndNestedFolderWithAttachmentAndReportsProgress()
        {
            // Mails are tied to views by their ids: "8FA" and "8FE" are in the inbox view and
            // "902" is in the nested folder. "8FA" alone carries the report attachment.
            string database = Database(Mail("8FA", "Quarterly report", ReportAttachment), Mail("8FE", "Lunch"), Mail("902", "Client notes"),
                View("view", "(FolderInbox)", "8FA", "8FE"), View("folder", "Projects\\Clients", "902"));
            NSFReader reader = new NSFReader();
            List<int> folderCounts = new List<int>(), mailCounts = new List<int>();
            List<string> folders = new List<string>();
            reader.FolderCountEvent += folderCounts.Add;
            reader.EmailCountEvent += mailCounts.Add;
            reader.FolderPathEvent += folders.Add;

            string[][] mboxes = MBoxes(Export(database, "EMAIL", reader));

            // In the flat layout a nested folder is named after its last segment only, so
            // "Projects\Clients" becomes Clients.mbox. The parentheses around "(FolderInbox)" are
            // dropped, and the list is expected in name order.
            Assert.Equal(new[] { "Clients.mbox", "FolderInbox.mbox" }, mboxes.Select(m => m[0]));
            Assert.Equal(2, Messages(mboxes[1][1]));
            Assert.Contains("Subject: Quarterly report", mboxes[1][1]);
            Assert.Contains("filename=report.txt", mboxes[1][1]);
            Assert.Contains("Subject: Lunch", mboxes[1][1]);
            Assert.Contains("Subject: Client notes", mboxes[0][1]);
            // The last folder count is 2, one for the view and one for the folder. The mail count
            // only needs to reach the three mails, so values above 3 also pass.
            Assert.Equal(2, folderCounts.Last());
            Assert.True(mailCounts.Last() >= 3);
            Assert.Contains("FolderInbox", folders);
        }

        [Fact]
        public void EachMailGoesOnceIntoTheMBoxOfItsViewOrFolderAndTheDemoStopsAtFifteen()
        {
            string[][] mboxes = MBoxes(Export(FoldersDatabase(), "EMAIL"));

            Assert.Equal(new[] { "2023.mbox", "Bulk.mbox", "FolderDrafts.mbox", "FolderInbox.mbox", "FolderJunkMail.mbox", "FolderSent.mbox", "FolderTrash.mbox", "Work.mbox" },
                mboxes.Select(m => m[0]));
            // These counts follow the file order above and add up to 25, the same total the
            // hierarchy test expects. Bulk holds exactly 15 messages, the limit named in the test.
            Assert.Equal(new[] { 1, 15, 1, 3, 1, 1, 1, 2 }, mboxes.Select(m => Messages(m[1])));
        }

        [Fact]
        public void MaintainingTheHierarchyWritesAnMBoxFilePerFolderWithItsSubfoldersBesideIt()
        {
            NSFReader reader = new NSFReader();
            List<int> folderCounts = new List<int>(), mailCounts = new List<int>();
            reader.FolderCountEvent += folderCounts.Add;
            reader.EmailCountEvent += mailCounts.Add;

            string destination = Export(FoldersDatabase(), "EMAIL", reader, true);

            string mboxFiles = Path.Combine(destination, "MBoxFiles");
            // Each key is the path relative to MBoxFiles, with the prefix and its separator cut
            // off. For example, ".../MBoxFiles/Archive.sbd/2023" becomes "Archive.sbd/2023" with
            // the platform separator.
            Dictionary<string, string> files = Directory.GetFiles(mboxFiles, "*", SearchOption.AllDirectories)
                .ToDictionary(f => f.Substring(mboxFiles.Length + 1), File.ReadAllText);
            // In this layout the files have no .mbox extension. A folder's children go in a ".sbd"
            // directory beside the folder's own file, so Archive and MailBox exist as files but
            // hold 0 messages.
            Assert.Equal(new[] { "Archive", Path.Combine("Archive.sbd", "2023"), "Bulk", "FolderDrafts", "FolderInbox", "FolderJunkMail", "FolderSent", "FolderTrash", "MailBox", "Work" },
                files.Keys.OrderBy(f => f, StringComparer.Ordinal));
            Assert.Equal(new[] { 0, 1, 15, 1, 3, 1, 1, 1, 0, 2 }, files.OrderBy(f => f.Key, StringComparer.Ordinal).Select(f => Messages(f.Value)));
            Assert.Contains("filename=report.txt", files["Work"]);
            Assert.Equal(8, folderCounts.Last());
            Assert.Equal(25, mailCounts.Last());
            // No .eml files may remain under the "work" folder two levels above the destination
            // after the export.
            Assert.Empty(Directory.GetFiles(Path.Combine(destination, "..", "..", "work"), "*.eml", SearchOption.AllDirectories));
        }

        [Fact]
        public void InlineImageOfTheBodyIsAttached()
        {
            string gif;
            // A 2x2 bitmap is saved as GIF and base64-encoded, then placed inside "<gif>" tags in
            // the body item so that the reader sees an image inside the body text.
            using (Bitmap bitmap = new Bitmap(2, 2))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Gif);
                gif = Convert.ToBase64String(stream.ToArray());
            }
            string database = Database(Mail("8FA", "Picture", Item(27402, "number", "0") + Item("body", "text", "<gif>" + gif + "</gif>")),
                View("view", "(FolderInbox)", "8FA"));

            string mbox = MBoxes(Export(database, "EMAIL")).Single()[1];

            // The image is expected as an attachment under this generated file name.
            Assert.Contains("filename=lotus_inline_1_text", mbox);
        }

        [Theory]
        [InlineData("CONTACTS", "(Contacts)")]
        [InlineData("CONTACTS_EMAIL", "(Contacts)")]
        [InlineData("CALENDAR", "($Calendar)")]
        [InlineData("TO_DO", "($TodoByDate)")]
        [InlineData("JOURNAL", "($Journal)")]
        public void OtherViewsPutTheirEntriesIntoAnMBox(string option, string view)
        {
            // Every item the entry readers look up, named by its key and holding "v<key>"; the
            // date items hold dates.
            int[] dates = { 17350, 17472, 22000, 41596, 41626, 41656, 41686, 41716, 41746 };
            // The document gets one item per key in 17000–21999 and 40500–41899, so any key a
            // reader looks up is present. For example, key 17092 becomes a text item holding
            // "v17092".
            string items = string.Concat(Enumerable.Range(17000, 5200).Concat(Enumerable.Range(40500, 1400))
                .Select(key => dates.Contains(key) ? Item(key, "datetime", "2024-03-01T09:30:00") : Item(key, "text", "v" + key)));
            string database = Database(Document("8FA", items), View("view", view, "8FA"));

            string[][] mboxes = MBoxes(Export(database, option));

            Assert.Equal(1, Messages(mboxes.Single()[1]));
            // Contacts exports must contain the value of key 17092 and the other views the value
            // of key 40624. This shows which item reached the message.
            Assert.Contains(option.StartsWith("CONTACTS") ? "v17092" : "v40624", mboxes.Single()[1]);
        }

        [Fact]
        public void AFileThatIsNotADatabaseIsReportedCorrupt()
        {
            string source = Path.Combine(NewFolder(), "notes.txt");
            File.WriteAllText(source, "not a database");
            try
            {
                // Convert returns true even for a plain text file; the only sign of the failure
                // checked here is the static checkCurrpted flag.
                Assert.True(new NSFReader().Convert(source, NewFolder(), FileTextReader.EmailFormat.EML, new System.Collections.ArrayList { "EMAIL" }, false, NewFolder()));
                Assert.True(MessageClassNSF.checkCurrpted);
            }
            finally
            {
                // checkCurrpted is static, so it is reset in finally to keep it from leaking into
                // other tests when an assertion fails.
                MessageClassNSF.checkCurrpted = false;
            }
        }
    }
}
