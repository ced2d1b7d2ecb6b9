using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using LotusNotesToMbox.Common;
using LotusNotesToMbox.Controls;
using PrinoVex;
using Xunit;
using static LotusNotesToMbox.Tests.TestData;

namespace LotusNotesToMbox.Tests
{
    /// <summary>
    /// The export screen's parts that run without an alert.
    /// </summary>
    public class ExportControlOptionTests
    {
        private static string Text(Control control, string name)
        {
            return control.Controls.Find(name, true)[0].Text;
        }

        [Fact]
        public void AddsDatabasesAndRemovesTheSelectedOneCountingThisScreensFiles()
        {
            using (ExportControlOption earlier = new ExportControlOption())
            using (ExportControlOption screen = new ExportControlOption())
            {
                earlier.addValueDataGrid(new[] { "/data/Old.nsf" });
                DataGridView grid = (DataGridView)screen.Controls.Find("dgvNsfFile", true)[0];

                screen.addValueDataGrid(new[] { "/data/Mail.nsf", "/data/Archive.nsf" });
                Assert.Equal(2, grid.RowCount);
                Assert.Equal("2", Text(screen, "lblFileCount"));

                grid.Rows[0].Selected = true;
                screen.delValueDgview();
                Assert.Equal("/data/Archive.nsf", grid.Rows.Cast<DataGridViewRow>().Single().Cells[0].Value);
                Assert.Equal("1", Text(screen, "lblFileCount"));
            }
        }

        [Fact]
        public void EachExportAsksForTheMailOnce()
        {
            using (ExportControlOption screen = new ExportControlOption())
            {
                // With no database listed, DoWork queues nothing and waits for no conversion.
                MethodInfo doWork = typeof(ExportControlOption).GetMethod("backgroundWorker_DoWork", BindingFlags.NonPublic | BindingFlags.Instance);
                doWork.Invoke(screen, new object[] { null, new DoWorkEventArgs(new object[0]) });
                doWork.Invoke(screen, new object[] { null, new DoWorkEventArgs(new object[0]) });

                Assert.Equal(new[] { "EMAIL" }, ((ArrayList)typeof(ExportControlOption).GetField("m_strMigrationOption", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen)).Cast<string>());
            }
        }

        [Fact]
        public void ConvertsEachDatabaseIntoItsOwnFolderWhileAnotherConvertsAndMovesTheLabels()
        {
            string folder = NewFolder(), destination = NewFolder();
            string first = Path.Combine(folder, "A.nsf"), second = Path.Combine(folder, "Mail.nsf");
            File.WriteAllText(first, FoldersDatabase());
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples", "Mail.nsf"), second);
            using (ExportControlOption screen = new ExportControlOption())
            {
                IntPtr handle = screen.Handle;
                screen.Controls.Find("txDestinationPath", true)[0].Text = destination;
                // The option backgroundWorker_DoWork adds before it queues the databases.
                ((ArrayList)typeof(ExportControlOption).GetField("m_strMigrationOption", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen)).Add("EMAIL");
                MethodInfo convert = typeof(ExportControlOption).GetMethod("ConvertNSFExec", BindingFlags.NonPublic | BindingFlags.Instance);
                // After the first database's first mail, the second converts to its end on another worker.
                NSFReader reader = new NSFReader();
                reader.EmailCountEvent += count =>
                {
                    if (count != 1)
                        return;
                    // A thread of its own: a task waited on here could run inline, on this worker.
                    Thread other = new Thread(() => convert.Invoke(screen, new object[] { new ThreadPoolData(second, destination, new NSFReader()) }));
                    other.Start();
                    other.Join();
                };

                Task run = Task.Run(() => convert.Invoke(screen, new object[] { new ThreadPoolData(first, destination, reader) }));
                while (!run.IsCompleted)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }

                string[][] mboxes = MBoxes(Path.Combine(destination, "A"));
                Assert.Equal(new[] { "2023.mbox", "Bulk.mbox", "FolderDrafts.mbox", "FolderInbox.mbox", "FolderJunkMail.mbox", "FolderSent.mbox", "FolderTrash.mbox", "Work.mbox" },
                    mboxes.Select(m => m[0]));
                Assert.Equal(new[] { 1, 15, 1, 3, 1, 1, 1, 2 }, mboxes.Select(m => Messages(m[1])));
                Assert.Equal(new[] { "Clients.mbox", "FolderInbox.mbox" }, MBoxes(Path.Combine(destination, "Mail")).Select(m => m[0]));
                Assert.Equal(first, Text(screen, "lblMigratedFileName"));
                Assert.Equal("25", Text(screen, "lblEmailCount"));
                Assert.Equal("8", Text(screen, "lblFolderCount"));
                Assert.NotEqual("", Text(screen, "lblCurrentFolderPath"));
            }
        }
    }
}
