using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PrinoVex;
using Xunit;

// NSFReader and the export screen share static state (MessageClassNSF), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LotusNotesToMbox.Tests
{
    /// <summary>
    /// Builds small databases in the Domino stand-in's format, with items named by the
    /// placeholders NSFReader reads, and runs NSFReader.Convert as the export screen does.
    /// </summary>
    internal static class TestData
    {
        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "lnmbox-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        internal static string Item(object key, string kind, string value)
        {
            return "<item name=\"&lt;" + (key is int ? "string " + key : key) + "&gt;\"><" + kind + ">" + value + "</" + kind + "></item>";
        }

        internal static string Document(string noteId, string items)
        {
            return "<document noteid=\"" + noteId + "\" created=\"2024-03-01T09:30:00\">" + items + "</document>";
        }

        internal static string Mail(string noteId, string subject, string extra = "")
        {
            return Document(noteId, Item("form item name", "text", "") + Item(24814, "text", "alice@example.org")
                + Item(25978, "text", subject) + Item(27260, "text", "Body of " + subject) + extra);
        }

        /// <summary>
        /// The items and attachment of a mail's attached file "report.txt".
        /// </summary>
        internal static readonly string ReportAttachment = Item(27388, "text", "report.txt")
            + "<item name=\"$FILE\"><text>report.txt</text></item><attachment name=\"report.txt\">aGk=</attachment>";

        internal static string View(string element, string name, params string[] noteIds)
        {
            return "<" + element + " name=\"" + name + "\">" + string.Concat(noteIds.Select(id => "<noteref id=\"" + id + "\"/>")) + "</" + element + ">";
        }

        internal static string Database(params string[] parts)
        {
            return "<database replicaid=\"85257A5C003F1B2E\">" + string.Concat(parts) + "</database>";
        }

        /// <summary>
        /// Converts the database into &lt;folder&gt;/out/Mail as ExportControlOption sets it up, and
        /// returns that destination.
        /// </summary>
        internal static string Export(string database, string option, NSFReader reader = null, bool hierarchy = false)
        {
            string folder = NewFolder();
            string source = Path.Combine(folder, "Mail.nsf");
            File.WriteAllText(source, database);
            string destination = Path.Combine(folder, "out", "Mail");
            Directory.CreateDirectory(destination);
            MessageClassNSF.DestinationPath = destination;
            MessageClassNSF.maintainFolderHierchies = hierarchy;
            (reader ?? new NSFReader()).Convert(source, Path.Combine(folder, "work"), FileTextReader.EmailFormat.EML, new ArrayList { option }, hierarchy, destination);
            return destination;
        }

        /// <summary>
        /// Five default views with 3, 1, 1, 1 and 1 mails, the folder "Work" with 2 (one with an
        /// attachment), "Archive\2023" with 1 and "Bulk" with 20.
        /// </summary>
        internal static string FoldersDatabase()
        {
            string[] ids = Enumerable.Range(0x900, 30).Select(i => i.ToString("X")).ToArray();
            return Database(string.Concat(ids.Select(id => Mail(id, "Mail " + id, id == "907" ? ReportAttachment : ""))),
                View("view", "(FolderInbox)", ids.Take(3).ToArray()), View("view", "(FolderSent)", ids[3]), View("view", "(FolderDrafts)", ids[4]),
                View("view", "(FolderTrash)", ids[5]), View("view", "(FolderJunkMail)", ids[6]), View("folder", "Work", ids[7], ids[8]),
                View("folder", "Archive\\2023", ids[9]), View("folder", "Bulk", ids.Skip(10).ToArray()));
        }

        /// <summary>
        /// The mbox files under a folder, each with its text.
        /// </summary>
        internal static string[][] MBoxes(string folder)
        {
            return Directory.GetFiles(folder, "*.mbox", SearchOption.AllDirectories).OrderBy(f => f)
                .Select(f => new[] { Path.GetFileName(f), File.ReadAllText(f) }).ToArray();
        }

        internal static int Messages(string mbox)
        {
            return Regex.Matches(mbox, "^From ", RegexOptions.Multiline).Count;
        }
    }
}
