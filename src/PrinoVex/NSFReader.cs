/*
 * Exports a Lotus Notes database file into a destination folder tree through the Domino COM
 * session that the constructor creates. Convert opens the database and creates a folder named
 * after the source file, with an attachments subfolder inside it. It then hands each requested
 * migration option to the view exporters, which share the open database, the output format, the
 * folder-hierarchy flag and the running m_emlCount. Contacts are read in two passes: note IDs are
 * first collected from the view, then each document is reopened by its ID, and the views and
 * documents are released once used. Failures are logged through ExceptionLogger and most are
 * swallowed so the export goes on, while an exception that reaches Convert makes it return false.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Data.OleDb;
using System.Security;
using PrinoVex.Gadgets;
using System.Reflection.Emit;
using Microsoft.Win32;

namespace PrinoVex
{
    public partial class NSFReader : FileTextReader
    {
        private string m_ClassName;
        private string m_LotusNotesVer;
        /// <summary>
        /// Created once in the constructor and reused by every Convert call; if creation failed it
        /// stays null, so GetDatabase throws and Convert returns false.
        /// </summary>
        private Domino.NotesSession m_LotesNotesSession;
        /// <summary>
        /// Replaced by each Convert call; the view exporters all read from this database.
        /// </summary>
        private Domino.NotesDatabase m_NotesDatabase;
        private Domino.NotesDatabase m_checkMail;
        private EmailFormat FormatType;
        private string m_notesID;
        private string m_strCurrentFoldPath;
        private int m_AttachCnt;
        private int m_InlineImgCnt;
        /// <summary>
        /// When true, the contacts export writes into its own subfolder under the destination; each
        /// Convert overwrites it.
        /// </summary>
        private bool m_considerFolderHier = true;
        private string m_nsfFilePath;
        private string f_strCheckStatus;
        private string m_folderPath = null;

        private bool Flags;
        /// <summary>
        /// Reset at the start of each Convert; the contacts export stops once it passes 49 when the
        /// version is not full.
        /// </summary>
        private int m_emlCount = 0;
        private int Count;
        int DemoCount = 15;
        private int m_intFolderCount;
        MBoxLibrary.MBoxWriter mboxLibOb;

        /// <summary>
        /// GetCountEvent is raised once per Convert, right after the database opens, and its count
        /// is still 0 at that point.
        /// </summary>
        public delegate void OnGetCount(string filePath, int Count);
        public event OnGetCount GetCountEvent;
        public delegate void EmailGetCount(int intEmailCount);
        public event EmailGetCount EmailCountEvent;
        public delegate void FolderGetCount(int intFolderCount);
        public event FolderGetCount FolderCountEvent;

        public delegate void CurrentFolderPath(string currFolderPath);
        public event CurrentFolderPath FolderPathEvent;     

        // The export raises the events above under these names.
        private FolderGetCount onFolderCountChange { get { return FolderCountEvent; } }
        /// <summary>
        /// These properties return the event delegates themselves, which are null while nothing is
        /// subscribed, so a caller must check for null before invoking one.
        /// </summary>
        private EmailGetCount onEmlCountChange { get { return EmailCountEvent; } }
        private CurrentFolderPath m_ProgressReport { get { return FolderPathEvent; } }
 
        /// <summary>
        /// Logging is set up first so that failures in the registry read and in session creation
        /// below reach the log; neither failure stops construction.
        /// </summary>
        public NSFReader()
        {
            m_ClassName = "NSFReader.cs";
            ExceptionLogger.ConfigureLogFile();
            m_LotusNotesVer = readRegistry();
            loadDominoAssembly();
        }

        /// <summary>
        /// Returns false when an exception escapes the export and true otherwise, including the
        /// case where the database could not be opened.
        /// </summary>
        public override bool Convert(string SourceFileName, string DestFolderPath, EmailFormat TypeToConvert, ArrayList MigrationOption, bool considerFolder, string P_strDestPath)
        {
            try
            {
                // Reset per file, so the trial limit and the count raised below start from zero
                // for each database.
                m_emlCount = 0;
                FormatType = TypeToConvert;
                m_considerFolderHier = considerFolder;
                m_nsfFilePath = SourceFileName;

                // An empty server name opens the file locally, and false keeps Notes from creating
                // a new database when the file cannot be opened.
                m_NotesDatabase = m_LotesNotesSession.GetDatabase("", SourceFileName, false);

                // A null database is flagged through MessageClassNSF.checkCurrpted, and the method
                // returns true without exporting anything.
                if (m_NotesDatabase == null)
                {
                    MessageClassNSF.checkCurrpted = true;
                    return true;
                }

                var type = m_NotesDatabase.type;
                ExceptionLogger.LogInformation("Database Type :" + type);
                // A type other than IBM_LOTUS_NOTES is only logged, and conversion goes on.
                if (type.ToString() != "IBM_LOTUS_NOTES")
                {
                    ExceptionLogger.LogInformation("Database failed to open" + type);
                }

                if (m_NotesDatabase != null)
                {
                    ExceptionLogger.LogInformation("Full Version...");
                    if (GetCountEvent != null)
                    {
                        GetCountEvent(m_nsfFilePath, m_emlCount);
                    }

                    m_notesID = m_NotesDatabase.ReplicaID;

                    // For example, source D:\data\archive.nsf and destination E:\out give
                    // E:\out\archive.nsf, with attachments in
                    // E:\out\archive.nsf\archive-Attachments.
                    DestFolderPath = Path.Combine(DestFolderPath, Path.GetFileNameWithoutExtension(SourceFileName) + ".nsf");
                    MessageClassNSF.DestinationFoldertodelete = DestFolderPath;

                    createFolder(DestFolderPath);

                    string p_AttachmentPath = Path.Combine(DestFolderPath, Path.GetFileNameWithoutExtension(SourceFileName) + "-" + "Attachments");
                    createFolder(p_AttachmentPath);

                    // Options are matched in list order after upper-casing, and one option can
                    // start several exports: ALL_DATA runs calendar, to-do and journal, while
                    // CONTACTS_EMAIL runs mail and contacts. An option listed twice runs its
                    // exports twice.
                    for (int i = 0; i < MigrationOption.Count; i++)
                    {
                        if (MigrationOption[i].ToString().ToUpper() == "EMAIL" || MigrationOption[i].ToString().ToUpper() == "CONTACTS_EMAIL")
                        {
                            ExceptionLogger.LogInformation("Processing Email");
                            accessNSFMailViews(p_AttachmentPath, DestFolderPath, P_strDestPath);
                        }

                        if (MigrationOption[i].ToString().ToUpper() == "CALENDAR" || MigrationOption[i].ToString().ToUpper() == "ALL_DATA")
                        {
                            accessCalenderView(p_AttachmentPath, DestFolderPath);
                        }

                        if (MigrationOption[i].ToString().ToUpper() == "TO_DO" || MigrationOption[i].ToString().ToUpper() == "ALL_DATA")
                        {
                            accessToDoView(p_AttachmentPath, DestFolderPath);
                        }

                        if (MigrationOption[i].ToString().ToUpper() == "JOURNAL" || MigrationOption[i].ToString().ToUpper() == "ALL_DATA")
                        {
                            accessJournalView(p_AttachmentPath, DestFolderPath);
                        }

                        if (MigrationOption[i].ToString().ToUpper() == "CONTACTS" || MigrationOption[i].ToString().ToUpper() == "CONTACTS_EMAIL")
                        {
                            accessContactsView(p_AttachmentPath, DestFolderPath);
                        }
                    }
                    // Saves the mbox still open after the last export.
                    if (mboxLibOb != null) mboxLibOb.SaveMBox();
                }
                else
                {
                    ExceptionLogger.LogInformation("File failed to open, check if it is an NSF file : " + SourceFileName);
                    ExceptionLogger.LogInformation("Move to error folder");
                    return false;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError(m_ClassName, "1000 : " , ex);
                // A failure partway through is reported, so the caller shows the abort.
                return false;
            }
            return true;
        }

        #region Access Mail Views
        /// <summary>
        /// Exports the five standard mail folders in a fixed order (inbox, sent, drafts, trash,
        /// junk) and then calls accessOtherFolders. An exception skips the folders that remain but
        /// is only logged, so Convert carries on with the next option.
        /// </summary>
        private void accessNSFMailViews(string p_AttachmentPath, string p_DestFolderPath, string P_strDestPath)
        {
            try
            {
                ExceptionLogger.LogInformation("Processing mail folders");
                accessDefaultView("(FolderInbox)", p_AttachmentPath, p_DestFolderPath, P_strDestPath);
                accessDefaultView("(FolderSent)", p_AttachmentPath, p_DestFolderPath, P_strDestPath);
                accessDefaultView("(FolderDrafts)", p_AttachmentPath, p_DestFolderPath, P_strDestPath);
                accessDefaultView("(FolderTrash)", p_AttachmentPath, p_DestFolderPath, P_strDestPath);
                accessDefaultView("(FolderJunkMail)", p_AttachmentPath, p_DestFolderPath, P_strDestPath);
                accessOtherFolders(p_AttachmentPath, p_DestFolderPath, P_strDestPath);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError(m_ClassName, "1001 : " , ex);
            }
            finally
            {
                // mboxLibOb is still null when no mail was exported.
                if (mboxLibOb != null) mboxLibOb.SaveMBox();
            }
        }
        #endregion

        #region Access Contacts View
        /// <summary>
        /// Exports the contacts view in two passes. The first walks the view and records each
        /// document's NoteID. The second fetches each ID with GetDocumentByID and passes it, with
        /// its index, to accessContactDocument.
        /// </summary>
        private void accessContactsView(string p_AttachmentPath, string p_DestFolderPath)
        {
            Domino.NotesView tview = null;
            Domino.NotesDocument tDoc = null;
            string p_folderName = null;
            string viewName = null;

            try
            {
                viewName = "(Contacts)";
                tview = m_NotesDatabase.GetView(viewName);
                // Falls back to ($VIMPeople) when there is no (Contacts) view; if both are
                // missing, nothing is exported.
                if (tview == null)
                {
                    viewName = "($VIMPeople)";
                    tview = m_NotesDatabase.GetView(viewName);
                }

                // Trim strips these characters only from the ends, so (Contacts) becomes Contacts
                // and ($VIMPeople) becomes VIMPeople.
                p_folderName = viewName.Trim(new char[] { '(', '$', ')' });

                if (tview != null)
                {
                    if (m_considerFolderHier)
                    {
                        p_DestFolderPath = Path.Combine(p_DestFolderPath, p_folderName);
                        // The combined path goes through getFolderName before the folder is
                        // created.
                        p_DestFolderPath = getFolderName(p_DestFolderPath, false);
                        createFolder(p_DestFolderPath);
                    }
                    tDoc = tview.GetFirstDocument();

                    if (tDoc != null)
                    {
                        int cnt = 0;
                        int count2 = 0;
                        int nullCount = 0;
                        int processedItemCount = 0;
                        ArrayList noteIDList = null;

                        // The view's entry count caps the first pass, so the walk cannot take more
                        // than that many documents.
                        if (tview.AllEntries.Count > 0)
                        {
                            cnt = tview.AllEntries.Count;
                            noteIDList = new ArrayList();
                            try
                            {
                                for (; count2 < cnt; count2++)
                                {
                                    noteIDList.Add(tDoc.NoteID);
                                    Domino.NotesDocument tempDoc = tDoc;
                                    // The next document has to be fetched before the current one
                                    // is released, because GetNextDocument starts from the current
                                    // document.
                                    tDoc = tview.GetNextDocument(tDoc);
                                    Marshal.ReleaseComObject(tempDoc);
                                    if (tDoc == null)
                                    {
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The IDs gathered before the failure are kept, and the second
                                // pass still exports them.
                                ExceptionLogger.LogError(m_ClassName, "1002 : " + p_folderName + ":", ex);
                            }
                            // Here tDoc holds the document after the last collected one when the
                            // count ran out, or the one that was current when an exception hit;
                            // either way it has not been released yet.
                            if (tDoc != null)
                            {
                                Marshal.ReleaseComObject(tDoc);
                            }
                            tDoc = null;

                            try
                            {
                                for (int i = 0; i < noteIDList.Count; i++)
                                {
                                    // Returning here still runs the finally block below, which
                                    // releases the view.
                                    if (!PrinoVex.Gadgets.Util.IsFullVersion() && m_emlCount > 49)
                                    {
                                        return;
                                    }
                                    tDoc = m_NotesDatabase.GetDocumentByID(noteIDList[i].ToString());
                                    accessContactDocument(p_AttachmentPath, tDoc, p_folderName, p_DestFolderPath, i);
                                    processedItemCount++;

                                    if (tDoc == null)
                                    {
                                        nullCount++;
                                    }
                                    if (tDoc != null)
                                    {
                                        Marshal.ReleaseComObject(tDoc);
                                    }
                                    tDoc = null;
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception ends the second pass; the document it was holding
                                // is released in the finally block.
                                ExceptionLogger.LogError(m_ClassName, "1006 : " + p_folderName + ":" , ex);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError(m_ClassName, "1007 : "  , ex);

                ExceptionLogger.LogInformation("Found Exception in access contact view : " + viewName);
            }
            finally
            {
                // Releases whatever document and view are still held on every exit path, including
                // the early trial-limit return and exceptions.
                if (tDoc != null)
                {
                    Marshal.ReleaseComObject(tDoc);
                }

                tDoc = null;

                if (tview != null)
                {
                    Marshal.ReleaseComObject(tview);
                }

                tview = null;
            }
        }
        #endregion

        /// <summary>
        /// Creates the folder when it is not there yet.
        /// </summary>
        private void createFolder(string p_strFolderPath)
        {
            try
            {
                // Failures are only logged, so callers go on even when the folder could not be
                // created.
                if (!Directory.Exists(p_strFolderPath))
                {
                    Directory.CreateDirectory(p_strFolderPath);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError(m_ClassName, "createFolder : " + p_strFolderPath, ex);
            }
        }

        /// <summary>
        /// The installed Lotus Notes version from the registry; "" when there is none.
        /// </summary>
        private string readRegistry()
        {
            try
            {
                // A missing key or a missing Version value both give "".
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Lotus\Notes"))
                {
                    object version = key == null ? null : key.GetValue("Version");
                    return version == null ? "" : version.ToString();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError(m_ClassName, "readRegistry", ex);
                return "";
            }
        }

        /// <summary>
        /// Creates the Notes session that opens the databases.
        /// </summary>
        private void loadDominoAssembly()
        {
            try
            {
                // If the COM object cannot be created, the error is logged and the session stays
                // null.
                m_LotesNotesSession = new Domino.NotesSession();
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError(m_ClassName, "loadDominoAssembly", ex);
            }
        }
    }
}
