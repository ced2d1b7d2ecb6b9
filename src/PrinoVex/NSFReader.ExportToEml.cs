/*
 * Turns one mail record per call into an EML file through the Chilkat mail object and appends that
 * file to an mbox mailbox picked by the record's folder. exportToEml shares state with the rest of
 * NSFReader: the open writer mboxLibOb, the key m_strCurrentFoldPath of the folder it writes, the
 * folder and message counters with their callbacks, and Count for Trash. The writer of the last
 * folder is never saved by this method, so that save falls to the caller.
 * MessageClassNSF.maintainFolderHierchies picks between a nested tree with ".sbd" directories and
 * flat ".mbox" files, and IsWithinFolder bounds the folder names taken from the record.
 */
#region Using Directives
using System;
using System.IO;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using log4net;

using PrinoVex;
using CHILKATMAILLib2;
#endregion

namespace PrinoVex
{
    /// <summary>
    /// This class is used to read and convert NSF file into EML file
    /// 
    /// </summary>
    public partial class NSFReader : PrinoVex.FileTextReader
    {
        #region Private Methods
        /// <summary>
        /// Returns true when every level of the given folder name stays below the base folder.
        /// </summary>
        private static bool IsWithinFolder(string basePath, string relativePath)
        {
            // A null folder name has no levels to check, so it counts as staying inside the base
            // folder.
            if (relativePath == null)
            {
                return true;
            }
            // The trailing separator keeps a sibling such as "MBoxFilesOld" from passing the
            // prefix test against "MBoxFiles".
            string root = Path.GetFullPath(basePath).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            // current begins at the normalized base with its trailing separator and grows by one
            // level on each pass, so each test sees the path built so far.
            string current = root;
            // Each level is resolved in turn, so an escape partway through is caught even if later
            // levels come back. With the base "C:\Out\MBoxFiles", the name "a\..\..\x" passes "a",
            // leaves the base at the second "..", and returns false there.
            foreach (string part in relativePath.Split('\\', '/'))
            {
                // GetFullPath folds "." and ".." into the path, so the check sees the folder that
                // would really be used.
                current = Path.GetFullPath(Path.Combine(current, part));
                // The comparison ignores case, matching how Windows treats path names.
                if (!(current.TrimEnd('\\', '/') + Path.DirectorySeparatorChar).StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    // Returning at the first level that leaves the base means the levels after it
                    // are never resolved.
                    return false;
                }
            }
            // Empty levels, such as those left by a doubled or trailing separator, combine to the
            // same folder and pass. An empty name therefore counts as inside.
            return true;
        }

        /// <summary>
        /// This is a private method of NSFReader class and is used to DO Chilkat related
        /// call's
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void exportToEml(string Received, DateTime DeliveredDate, string form, string From, string SendTo, string CopyTo, string BlindCopyTo, string Subject, string Body, string bodyFormat, bool IsDeleted, ArrayList f_arrLstOfAttachments, string p_DestFoldPath, int p_Cnt, string DocumentID, string p_FolderName, string OtherFolderName, string P_strDestPath)
        {

            // Converts one mail record into an EML file, then appends that file to the mailbox of
            // its folder. A writer stays open across calls while messages of the same folder keep
            // arriving, and it is saved when the folder changes.
            ChilkatEmail2 m_oMail = null;
            // Anything the inner blocks do not catch lands in the outer catch below. That includes
            // a failure in Directory.CreateDirectory, File.Create, SaveMBox, a writer constructor,
            // a count callback or the folder-name steps of the default case.
            try
            {
                try
                {
                    // If creating the COM mail object fails, m_oMail stays null. Each later step
                    // then fails on its own and is logged, and none of them ends the method.
                    m_oMail = new ChilkatEmail2Class();
                }
                catch (System.Exception e1)
                {
                    ExceptionLogger.LogError("Exception Location", "First Catch Block of exportToEml function", e1);
                }


                // Subject and From are copied to the mail object as given. Each of these steps,
                // like the recipient and body steps after it, logs under its own numbered message,
                // which tells a log reader which field failed.
                try { m_oMail.subject = Subject; }
                catch (System.Exception e2)
                {
                    ExceptionLogger.LogError("Exception Location", "Second Catch Block of exportToEml function", e2);
                }

                try { m_oMail.From = From; }
                catch (System.Exception e3)
                {
                    ExceptionLogger.LogError("Exception Location", "Third Catch Block of exportToEml function", e3);
                }

                // All three recipient lists are rewritten before any of them is added, so every
                // Add call below receives comma form.
                try
                {
                    // Recipients arrive separated by semicolons and are passed on separated by
                    // commas. A null list makes Replace throw, which is logged here, and the null
                    // test below then skips adding it.
                    SendTo = SendTo.Replace(';', ',');
                }
                catch (System.Exception e5)
                {
                    ExceptionLogger.LogError("Exception Location", "Fifth Catch Block of exportToEml function", e5);
                }
                try
                {
                    // CopyTo and BlindCopyTo get the same rewrite, so "A;B" becomes "A,B". An
                    // empty string stays empty and still reaches its Add call below, while null is
                    // skipped there.
                    CopyTo = CopyTo.Replace(';', ',');
                }
                catch (System.Exception e6)
                {
                    ExceptionLogger.LogError("Exception Location", "Sixth Catch Block of exportToEml function", e6);
                }
                try
                {
                    BlindCopyTo = BlindCopyTo.Replace(';', ',');
                }
                catch (System.Exception e7)
                {
                    ExceptionLogger.LogError("Exception Location", "Seventh Catch Block of exportToEml function", e7);
                }

                // Each setter has its own try block, so one bad field does not stop the remaining
                // fields, the attachments or the save.
                try
                {
                    if (SendTo != null)
                    {
                        // The whole comma-separated list is handed over in one call, so this
                        // method never splits it into single recipients.
                        m_oMail.AddMultipleTo(SendTo);
                    }
                }
                catch (System.Exception e8)
                {
                    ExceptionLogger.LogError("Exception Location", "Eighth Catch Block of exportToEml function", e8);
                }

                // A null CopyTo or BlindCopyTo skips its call without a new log entry, because the
                // null test runs first; only the Replace step above has logged it.
                try { if (CopyTo != null) m_oMail.AddMultipleCC(CopyTo); }
                catch (System.Exception e9)
                {
                    ExceptionLogger.LogError("Exception Location", "Nineth Catch Block of exportToEml function", e9);
                }

                try
                {
                    if (BlindCopyTo != null)
                        m_oMail.AddMultipleBcc(BlindCopyTo);
                }
                catch (System.Exception e10)
                {
                    ExceptionLogger.LogError("Exception Location", "Tenth Catch Block of exportToEml function", e10);
                }

                try { m_oMail.Body = Body; }
                catch (System.Exception e11)
                {
                    ExceptionLogger.LogError("Exception Location", "Eleventh Catch Block of exportToEml function", e11);
                }

                try { m_oMail.LocalDate = DeliveredDate; }
                catch (System.Exception e12)
                {
                    ExceptionLogger.LogError("Exception Location", "Twelth Catch Block of exportToEml function", e12);
                }
                // A null attachment list means no attachments. An attachment that cannot be added
                // is logged, and the rest are still added.
                if (f_arrLstOfAttachments != null)
                {
                    // Each entry is passed through ToString, so the list may hold path strings or
                    // any objects whose text is a path. A null entry throws inside the try and is
                    // logged like a failed add.
                    for (int f_intCounter = 0; f_intCounter < f_arrLstOfAttachments.Count; f_intCounter++)
                    {
                        try
                        {
                            m_oMail.AddFileAttachment((f_arrLstOfAttachments[f_intCounter]).ToString());

                        }
                        catch (System.Exception e13)
                        {
                            // The text and the stack trace of the exception go into two separate
                            // log entries, a pattern that most later catches repeat.
                            ExceptionLogger.LogError(m_ClassName, "Thirteenth Exception Catch : failed to save attachment = " + e13.Message);
                            ExceptionLogger.LogError(m_ClassName, "Thirteenth Exception Catch : failed to save attachment = " + e13.StackTrace);
                        }
                    }
                }
                try
                {
                    // The EML file name is the notes id, an underscore and the document id, such
                    // as "<id>_<doc>.eml". Every later step finds the file again by this name.
                    m_oMail.SaveEml(Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml"));
                }
                catch (System.Exception e14)
                {
                    ExceptionLogger.LogInformation("Commented line no. 8902");
                    // The method carries on after a failed save. The attachment files are still
                    // deleted below, and the mailbox step then meets a missing EML file, which its
                    // own status check or catch handles.
                    ExceptionLogger.LogError(m_ClassName, "Fourteenth Exception Catch : failed to save to message = " + Subject + " saving in not from attachment  ", e14);
                }

                // Attachment files are deleted after SaveEml whether or not the save succeeded, so
                // they cannot be used again for this message.
                if (f_arrLstOfAttachments != null)
                {
                    // This second pass walks the same list again, so every path offered to
                    // AddFileAttachment is deleted, whether or not it was added.
                    for (int f_intCounter = 0; f_intCounter < f_arrLstOfAttachments.Count; f_intCounter++)
                    {
                        // Declared outside the try so the catch can name the file. It stays null
                        // in the log when reading the entry itself threw.
                        String sAttachmentFilename = null;
                        try
                        {
                            sAttachmentFilename = (f_arrLstOfAttachments[f_intCounter]).ToString();
                            // File.Delete raises no error for a file already gone while its folder
                            // exists. A locked file or a bad path is caught and logged, and the
                            // loop moves on to the next entry.
                            File.Delete(sAttachmentFilename);
                        }
                        catch (System.Exception e15)
                        {
                            // A file that could not be removed here is not tried again by any
                            // later step of this method; the log lines are the only record of it.
                            ExceptionLogger.LogError(m_ClassName, "Fifteen Exception Catch : failed to delete  = " + sAttachmentFilename + " With Error Message " + e15.Message);
                            ExceptionLogger.LogError(m_ClassName, "Fifteen Exception Catch : failed to delete  = " + sAttachmentFilename + "With Error" + e15.StackTrace);
                        }
                    }
                }

                // set folder path
                if (MessageClassNSF.maintainFolderHierchies)
                {
                    // draftCount is local and starts at zero on every call, so its increment in
                    // Draft does not carry over between messages.
                    int draftCount = 0;
                    // strFolder joins the destination and the folder name, so "D:\Out" with
                    // "Inbox" gives "D:\Out\Inbox". Every named case except Dasherboard adds
                    // ".sbd" to it, and the default case ignores it.
                    string strFolder = P_strDestPath + "\\" + p_FolderName;
                    // eachEMLPath is built exactly like SaveEml's path above, so deleteFile
                    // removes the file just written, while AddMailFromPath rebuilds the same path
                    // on its own.
                    string eachEMLPath = Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml");
                    // mboxFilePath and mailBoxFilePath appear only in the default case, as the
                    // MBoxFiles folder and a file named MailBox inside it.
                    string mboxFilePath = P_strDestPath + "\\MBoxFiles";
                    string mailBoxFilePath = P_strDestPath + "\\MBoxFiles\\MailBox";
                    // Folder names are matched exactly, case included, so "inbox" or "Sent" reach
                    // the default case and end up under MBoxFiles.
                    switch (p_FolderName)
                    {
                        // Inbox, Draft and Sent Items root both the ".sbd" directory and the
                        // mailbox at P_strDestPath, for example "D:\Out\Inbox.sbd" beside the
                        // mailbox file "D:\Out\Inbox". Creating the directory is outside any inner
                        // try, so if that fails the outer catch takes over and the message is not
                        // added.
                        case "Inbox":
                            // The directory for the folder's subfolders stands beside its
                            // mailbox file, named like it with ".sbd" added.
                            if (!Directory.Exists(strFolder + ".sbd"))
                            {
                                Directory.CreateDirectory(strFolder + ".sbd");
                            }

                            // m_strCurrentFoldPath names the folder whose writer is open. When a
                            // message belongs to another folder, the open mailbox is saved first,
                            // and then a new writer is opened below.
                            if (m_strCurrentFoldPath != null && m_strCurrentFoldPath.CompareTo(P_strDestPath + "\\" + p_FolderName) != 0)
                            {
                                // CompareTo gives nonzero for any other path text, including one
                                // that differs only in case, so each such call counts as a switch.
                                // The key is cleared before SaveMBox here, so if the save throws,
                                // the next call finds no current folder and opens a fresh writer.
                                m_strCurrentFoldPath = null;
                                // mboxLibOb is always set when the key is, because both are
                                // assigned together below, so SaveMBox here has a writer to act
                                // on.
                                mboxLibOb.SaveMBox();
                            }

                            // The writer is created only when no folder is current. Consecutive
                            // messages of one folder share one writer, and the folder counter goes
                            // up once per switch.
                            if (m_strCurrentFoldPath == null)
                            {
                                // The writer path is the key itself, with no extension.
                                // Consecutive Inbox messages reuse this writer, so only the first
                                // message of a run opens it.
                                mboxLibOb = new MBoxLibrary.MBoxWriter(P_strDestPath + @"\" + p_FolderName, MBoxLibrary.MBoxMode.Append);
                                // The key is the exact text compared at the top of this case, so
                                // the next Inbox message passes that test and keeps this writer.
                                m_strCurrentFoldPath = P_strDestPath + @"\" + p_FolderName;
                                // m_intFolderCount counts writer openings, not distinct folders:
                                // messages from Inbox, then Draft, then Inbox again raise it to
                                // three.
                                m_intFolderCount++;
                                if (onFolderCountChange != null)
                                {
                                    // The callback runs on the thread doing this export, before
                                    // the message is added. A handler that throws sends control to
                                    // the outer catch, with the writer already open and keyed, so
                                    // the next Inbox message reuses it.
                                    onFolderCountChange(m_intFolderCount);
                                }
                            }

                            try
                            {
                                // The status comes back as text and is kept in the shared field
                                // f_strCheckStatus, where it stays until the next message
                                // overwrites it.
                                f_strCheckStatus = mboxLibOb.AddMailFromPath(Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml"));
                                // An empty status string means the message was added. Only then is
                                // it counted and its EML file removed; on any other status the EML
                                // file stays in the destination folder.
                                if (f_strCheckStatus == "")
                                {
                                    // m_emlCount rises only for accepted messages and carries
                                    // across folders and calls, so it is a running total for the
                                    // whole export.
                                    m_emlCount++;
                                    if (onEmlCountChange != null)
                                    {
                                        // The callback gets the new total before deleteFile runs,
                                        // so a listener can see a count for a message whose EML
                                        // file is still on disk.
                                        onEmlCountChange(m_emlCount);
                                    }
                                    // deleteFile runs only after the writer accepted the message.
                                    // Outside Trash, an EML file that remains in p_DestFoldPath
                                    // marks a message that did not reach its mailbox.
                                    deleteFile(eachEMLPath);
                                }
                                else
                                {
                                    // Only the subject is logged, not the returned status text,
                                    // and the EML file stays with the others in p_DestFoldPath.
                                    ExceptionLogger.LogError(m_ClassName, "message not converted = " + Subject);
                                }
                            }
                            catch (System.Exception e16)
                            {
                                ExceptionLogger.LogInformation("Commented line no. 9018");
                                ExceptionLogger.LogError(m_ClassName, "Sixteen Exception Catch : failed to save to message, Saving in Raw Folder with Exception " + e16.Message);
                                ExceptionLogger.LogError(m_ClassName, "******Sixteen Exception Catch : failed to save to message, Saving in Raw Folder with Exception " + e16.StackTrace);
                            }
                            break;

                        case "Draft":
                            if (!Directory.Exists(strFolder + ".sbd"))
                            {
                                Directory.CreateDirectory(strFolder + ".sbd");
                            }
                            if (m_strCurrentFoldPath != null && m_strCurrentFoldPath.CompareTo(P_strDestPath + "\\" + p_FolderName) != 0)
                            {
                                // Here SaveMBox runs before the key is cleared. If it throws, the
                                // old key survives, and the next call naming another folder
                                // reaches SaveMBox on the same writer once more.
                                mboxLibOb.SaveMBox();
                                m_strCurrentFoldPath = null;
                            }

                            if (m_strCurrentFoldPath == null)
                            {
                                // Draft's writer path is "<P_strDestPath>\Draft", with no
                                // extension, the same text as its key.
                                mboxLibOb = new MBoxLibrary.MBoxWriter(P_strDestPath + @"\" + p_FolderName, MBoxLibrary.MBoxMode.Append);
                                m_strCurrentFoldPath = P_strDestPath + @"\" + p_FolderName;
                                m_intFolderCount++;
                                if (onFolderCountChange != null)
                                {
                                    onFolderCountChange(m_intFolderCount);
                                }
                            }

                            try
                            {
                                f_strCheckStatus = mboxLibOb.AddMailFromPath(Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml"));
                                if (f_strCheckStatus == "")
                                {
                                    m_emlCount++;
                                    draftCount++;
                                    if (onEmlCountChange != null)
                                    {
                                        onEmlCountChange(m_emlCount);
                                    }
                                    deleteFile(eachEMLPath);
                                }
                                else
                                {
                                    ExceptionLogger.LogError(m_ClassName, "message not converted = " + Subject);
                                }
                            }
                            catch (System.Exception e17)
                            {
                                ExceptionLogger.LogInformation("Commented line no. 9105");
                                ExceptionLogger.LogError(m_ClassName, "Seventeen Exception Catch : failed to save to message, Saving in Draft Folder with Exception " + e17.Message);
                                ExceptionLogger.LogError(m_ClassName, "******Seventeen Exception Catch : failed to save to message, Saving in Draft Folder with Exception " + e17.StackTrace);
                            }
                            break;

                        // Sent Items keeps the Inbox layout, so its mailbox is "D:\Out\Sent Items"
                        // beside "D:\Out\Sent Items.sbd", with the space kept in both names.
                        case "Sent Items":
                            if (!Directory.Exists(strFolder + ".sbd"))
                            {
                                Directory.CreateDirectory(strFolder + ".sbd");
                            }
                            if (m_strCurrentFoldPath != null && m_strCurrentFoldPath.CompareTo(P_strDestPath + "\\" + p_FolderName) != 0)
                            {
                                // The key is cleared both before and after SaveMBox. The first
                                // clear is what counts when the save throws, as in Inbox.
                                m_strCurrentFoldPath = null;
                                mboxLibOb.SaveMBox();
                                m_strCurrentFoldPath = null;
                            }

                            if (m_strCurrentFoldPath == null)
                            {
                                mboxLibOb = new MBoxLibrary.MBoxWriter(P_strDestPath + @"\" + p_FolderName, MBoxLibrary.MBoxMode.Append);
                                m_strCurrentFoldPath = P_strDestPath + @"\" + p_FolderName;
                                m_intFolderCount++;
                                if (onFolderCountChange != null)
                                {
                                    onFolderCountChange(m_intFolderCount);
                                }
                            }

                            try
                            {
                                f_strCheckStatus = mboxLibOb.AddMailFromPath(Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml"));
                                if (f_strCheckStatus == "")
                                {
                                    m_emlCount++;
                                    if (onEmlCountChange != null)
                                    {
                                        onEmlCountChange(m_emlCount);
                                    }
                                    deleteFile(eachEMLPath);
                                }
                                else
                                {
                                    ExceptionLogger.LogError(m_ClassName, "message not converted = " + Subject);
                                }
                            }
                            catch (System.Exception e18)
                            {
                                // This catch passes the exception object itself, so log4net writes
                                // its type, message and stack in one entry instead of two.
                                ExceptionLogger.LogError(m_ClassName, " failed Exception Catch : failed to save to message, Saving in Sent Items Folder with Exception ", e18);
                            }
                            break;
                        // Trash makes its ".sbd" directory under P_strDestPath but writes its
                        // mailbox, and keys its folder, under MessageClassNSF.DestinationPath. The
                        // directory sits beside the mailbox only when both paths name the same
                        // folder.
                        case "Trash":
                            if (!Directory.Exists(strFolder + ".sbd"))
                            {
                                Directory.CreateDirectory(strFolder + ".sbd");
                            }
                            // Trash, Spam and Dasherboard build their paths from
                            // MessageClassNSF.DestinationPath, not from P_strDestPath. They track
                            // the current folder against that root.
                            if (m_strCurrentFoldPath != null && m_strCurrentFoldPath.CompareTo(MessageClassNSF.DestinationPath + "\\" + p_FolderName) != 0)
                            {
                                // This branch runs when a Trash message arrives while another
                                // folder's writer is open, so Count restarts at zero each time
                                // Trash takes over from another folder. When Trash comes first
                                // with no writer open, Count keeps whatever value it already
                                // holds.
                                mboxLibOb.SaveMBox();
                                // Leaving Trash resets the per-opening limit of 15 messages.
                                Count = 0;
                                m_strCurrentFoldPath = null;
                                // MessageClassNSF.Flage is only ever set to true in this method.
                                // That happens on this switch into Trash and for each message
                                // accepted by Trash, Spam, the hierarchy default case and every
                                // flat case; nothing here sets it back.
                                MessageClassNSF.Flage = true;
                            }

                            if (m_strCurrentFoldPath == null)
                            {
                                // The Trash mailbox has the bare path "<DestinationPath>\Trash",
                                // with no extension, matching its key.
                                mboxLibOb = new MBoxLibrary.MBoxWriter(MessageClassNSF.DestinationPath + @"\" + p_FolderName, MBoxLibrary.MBoxMode.Append);
                                m_strCurrentFoldPath = MessageClassNSF.DestinationPath + @"\" + p_FolderName;
                                m_intFolderCount++;
                                if (onFolderCountChange != null)
                                {
                                    onFolderCountChange(m_intFolderCount);
                                }
                            }

                            // The limit check sits inside the try, so a throw from the callback or
                            // from deleteFile still lands in this case's catch.
                            try
                            {
                                // Trash takes at most 15 messages each time its mailbox is opened.
                                // Count goes back to zero only when another folder takes over the
                                // writer.
                                if (Count < 15)
                                {
                                    f_strCheckStatus = mboxLibOb.AddMailFromPath(Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml"));
                                    if (f_strCheckStatus == "")
                                    {
                                        m_emlCount++;
                                        // Count counts accepted Trash messages only, so failed
                                        // adds do not use up the limit. Once 15 are in, every
                                        // further Trash message of the same stretch is neither
                                        // added nor counted.
                                        Count++;
                                        if (onEmlCountChange != null)
                                        {
                                            onEmlCountChange(m_emlCount);
                                        }
                                        MessageClassNSF.Flage = true;
                                    }
                                    else
                                    {
                                        ExceptionLogger.LogError(m_ClassName, "message not converted = " + Subject);
                                    }
                                }
                                // In Trash the EML file is deleted even when the message was not
                                // added, whether it was over the limit or AddMailFromPath failed.
                                deleteFile(eachEMLPath);
                            }
                            catch (System.Exception e19)
                            {
                                ExceptionLogger.LogInformation("Commented line no. 9270");
                                ExceptionLogger.LogError(m_ClassName, "Nineteen Exception Catch : failed to save to message, Saving in Trash Folder with Exception  " + e19.Message);
                                ExceptionLogger.LogError(m_ClassName, "Nineteen Exception Catch : failed to save to message, Saving in Trash Folder with Exception " + e19.StackTrace);
                            }
                            break;
                        // Spam works like Trash without the limit and without touching Count. Its
                        // directory goes under P_strDestPath, and its EML file is removed only
                        // when the message is accepted.
                        case "Spam":
                            if (!Directory.Exists(strFolder + ".sbd"))
                            {
                                Directory.CreateDirectory(strFolder + ".sbd");
                            }
                            if (m_strCurrentFoldPath != null && m_strCurrentFoldPath.CompareTo(MessageClassNSF.DestinationPath + "\\" + p_FolderName) != 0)
                            {
                                // As in Draft, SaveMBox runs before the key is cleared.
                                mboxLibOb.SaveMBox();
                                m_strCurrentFoldPath = null;
                            }

                            if (m_strCurrentFoldPath == null)
                            {
                                // Spam's mailbox here is "<DestinationPath>\Spam", with no
                                // extension, keyed by the same text.
                                mboxLibOb = new MBoxLibrary.MBoxWriter(MessageClassNSF.DestinationPath + @"\" + p_FolderName, MBoxLibrary.MBoxMode.Append);
                                m_strCurrentFoldPath = MessageClassNSF.DestinationPath + @"\" + p_FolderName;
                                m_intFolderCount++;
                                if (onFolderCountChange != null)
                                {
                                    onFolderCountChange(m_intFolderCount);
                                }
                            }

                            try
                            {
                                f_strCheckStatus = mboxLibOb.AddMailFromPath(Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml"));
                                if (f_strCheckStatus == "")
                                {
                                    m_emlCount++;
                                    if (onEmlCountChange != null)
                                    {
                                        onEmlCountChange(m_emlCount);
                                    }
                                    // Spam raises Flage before deleteFile, so a failed delete
                                    // still leaves Flage set.
                                    MessageClassNSF.Flage = true;
                                    deleteFile(eachEMLPath);
                                }
                                else
                                {
                                    ExceptionLogger.LogError(m_ClassName, "message not converted = " + Subject);
                                }
                            }
                            catch (System.Exception e20)
                            {
                                ExceptionLogger.LogInformation("Commented line no. 9360");
                                ExceptionLogger.LogError(m_ClassName, "Tentieth Exception Catch : failed to save to Mbox File, Saving in Spam Folder with Exception " + e20.Message);
                                ExceptionLogger.LogError(m_ClassName, "Tentieth Exception Catch : failed to save to Mbox File, Saving in Spam Folder with Exception " + e20.StackTrace);
                            }
                            break;
                        // Dasherboard creates strFolder itself, without ".sbd", under
                        // P_strDestPath, and writes to "<DestinationPath>\Dasherboard.mbox".
                        case "Dasherboard":
                            if (!Directory.Exists(strFolder))
                            {
                                Directory.CreateDirectory(strFolder);
                            }
                            if (m_strCurrentFoldPath != null && m_strCurrentFoldPath.CompareTo(MessageClassNSF.DestinationPath + "\\" + p_FolderName) != 0)
                            {
                                m_strCurrentFoldPath = null;
                                mboxLibOb.SaveMBox();
                            }

                            if (m_strCurrentFoldPath == null)
                            {
                                // Only Dasherboard gets a ".mbox" extension in this mode. The
                                // other named folders use the bare folder path.
                                mboxLibOb = new MBoxLibrary.MBoxWriter(MessageClassNSF.DestinationPath + @"\" + p_FolderName + ".mbox", MBoxLibrary.MBoxMode.Append);
                                // The key leaves out ".mbox", so on the next Dasherboard message
                                // it matches the comparison at the top of this case and the writer
                                // is reused.
                                m_strCurrentFoldPath = MessageClassNSF.DestinationPath + @"\" + p_FolderName;
                                m_intFolderCount++;
                                if (onFolderCountChange != null)
                                {
                                    onFolderCountChange(m_intFolderCount);
                                }
                            }

                            try
                            {
                                f_strCheckStatus = mboxLibOb.AddMailFromPath(Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml"));
                                if (f_strCheckStatus == "")
                                {
                                    m_emlCount++;
                                    if (onEmlCountChange != null)
                                    {
                                        onEmlCountChange(m_emlCount);
                                    }
                                    deleteFile(eachEMLPath);
                                }
                                else
                                {
                                    // This case logs a bare line without the subject, so the log
                                    // alone cannot tie such a failure to a message.
                                    ExceptionLogger.LogError(m_ClassName, "message not converted");
                                }
                            }
                            catch (System.Exception e21)
                            {
                                ExceptionLogger.LogInformation("Commented line no. 9453");
                                ExceptionLogger.LogError(m_ClassName, "TwentyFirst Exception Catch : failed to save to Mbox File, Saving in Spam Folder with Exception " + e21.Message);
                                ExceptionLogger.LogError(m_ClassName, "TwentyFirst Exception Catch : failed to save to Mbox File, Saving in Spam Folder with Exception " + e21.StackTrace);
                            }
                            break;
                        default:
                            // Every folder other than the named ones goes under "MBoxFiles" in the
                            // destination.
                            if (!Directory.Exists(mboxFilePath))
                            {
                                // MBoxFiles is made once and reused, and every default folder of
                                // the hierarchy branch lives below it.
                                Directory.CreateDirectory(mboxFilePath);

                            }
                            if (!File.Exists(mailBoxFilePath))
                            {
                                // File.Create returns an open stream, and Close releases it at
                                // once, so the empty MailBox file is not held open by this
                                // process.
                                File.Create(mailBoxFilePath).Close();

                            }

                            // This check runs before any folder or mailbox file is built from
                            // OtherFolderName. If it fails, the message is skipped and its EML
                            // file is left on disk.
                            if (!IsWithinFolder(mboxFilePath, OtherFolderName))
                            {
                                // The break leaves the switch before any writer is touched, so no
                                // counter moves, and the open folder's writer and key stay as they
                                // were.
                                ExceptionLogger.LogError(m_ClassName, "message not converted, folder outside of destination = " + OtherFolderName);
                                break;
                            }

                            // The folder tree below MBoxFiles is created only when the full folder
                            // path does not exist yet.
                            if (!Directory.Exists(mboxFilePath + @"\" + OtherFolderName))
                            {
                                #region
                                // A nested name such as "Projects\Clients" is walked one level at
                                // a time. Each missing directory is created, and an empty mailbox
                                // file is made for each level that lacks one.
                                if (OtherFolderName.Contains("\\"))
                                {
                                    // Only the backslash separates levels in this branch, while
                                    // IsWithinFolder splits on "/" as well.
                                    char[] separators = { '\\' };
                                    // An empty level, from a doubled backslash, adds a directory
                                    // named just ".sbd" inside the level before it.
                                    string[] levels = OtherFolderName.Split(separators);
                                    string levelPath = mboxFilePath;
                                    string levelMailBoxPath = null;
                                    for (int i = 0; i < levels.Length; i++)
                                    {
                                        // For "Projects\Clients" under "D:\Out\MBoxFiles", the
                                        // first pass gives "D:\Out\MBoxFiles\Projects.sbd" and the
                                        // second "D:\Out\MBoxFiles\Projects.sbd\Clients.sbd". Each
                                        // level nests inside the previous level's ".sbd"
                                        // directory.
                                        if (i == 0)
                                        {
                                            levelPath = mboxFilePath + @"\" + levels[i] + ".sbd";
                                        }
                                        else
                                        {
                                            levelPath = levelPath + @"\" + levels[i] + ".sbd";
                                        }
                                        // Cutting the last four characters removes ".sbd", so the
                                        // mailbox of each level sits beside its directory, such as
                                        // "D:\Out\MBoxFiles\Projects.sbd\Clients".
                                        levelMailBoxPath = levelPath.Substring(0, levelPath.Length - 4);
                                        // Directories and mailbox files that already exist are
                                        // left alone, so a later message of the same folder walks
                                        // the levels without changing anything.
                                        if (!Directory.Exists(levelPath))
                                        {
                                            Directory.CreateDirectory(levelPath);
                                        }
                                        if (!File.Exists(levelMailBoxPath))
                                        {
                                            // Create mode writes a new, empty mailbox, which
                                            // SaveMBox stores right away. The open writer is kept.
                                            new MBoxLibrary.MBoxWriter(levelMailBoxPath, MBoxLibrary.MBoxMode.Create).SaveMBox();

                                        }
                                    }
                                    // From here on OtherFolderName holds the built full path,
                                    // ending in the last level's ".sbd", not the relative name.
                                    OtherFolderName = levelPath;
                                }
                                else
                                {
                                    // A single-level name gets one ".sbd" directory. Unlike the
                                    // nested branch, no empty mailbox file is made here, and the
                                    // mailbox path is left for the Append writer below to open.
                                    if (!Directory.Exists(mboxFilePath + @"\" + OtherFolderName + ".sbd"))
                                    {
                                        Directory.CreateDirectory(mboxFilePath + @"\" + OtherFolderName + ".sbd");
                                    }
                                    // The name of the subfolders' directory, from which the
                                    // mailbox's name is taken below.
                                    OtherFolderName = OtherFolderName + ".sbd";
                                }
                                #endregion
                            }
                            // After the block above, any name that contains a separator is
                            // compared as a full path. A name without one is compared below
                            // relative to MBoxFiles.
                            if (OtherFolderName.Contains("\\"))
                            {


                                #region
                                string folderPathWithName = Path.GetFileName(OtherFolderName);
                                // Here OtherFolderName holds the full path built above, such as
                                // "D:\Out\MBoxFiles\Projects.sbd\Clients.sbd", and the key is
                                // compared with that text.
                                if (m_strCurrentFoldPath != null && m_strCurrentFoldPath.CompareTo(OtherFolderName) != 0)
                                {
                                    // The save on a switch goes to whichever writer served the
                                    // previous folder, whatever case opened it, because mboxLibOb
                                    // is shared by all cases.
                                    mboxLibOb.SaveMBox();
                                    m_strCurrentFoldPath = null;
                                }
                                #endregion

                            }
                            else
                            {
                                // For "Work", OtherFolderName is now "Work.sbd", so the key
                                // compared is "D:\Out\MBoxFiles\Work.sbd".
                                if (m_strCurrentFoldPath != null && m_strCurrentFoldPath.CompareTo(mboxFilePath + @"\" + OtherFolderName) != 0)
                                {
                                    mboxLibOb.SaveMBox();
                                    m_strCurrentFoldPath = null;
                                }
                            }

                            // A writer is opened only when the checks above left no folder
                            // current, so consecutive messages of one custom folder share one
                            // writer and one folder count.
                            if (m_strCurrentFoldPath == null)
                            {

                                // The mailbox file is named from the folder path with its ".sbd"
                                // removed. m_strCurrentFoldPath keeps the form with the ".sbd",
                                // and later comparisons use that form.
                                if (OtherFolderName.Contains("\\"))
                                {
                                    // For "D:\Out\MBoxFiles\Projects.sbd\Clients.sbd", strFilePath
                                    // is "D:\Out\MBoxFiles\Projects.sbd" and strLastFileName is
                                    // "Clients", so the writer opens the mailbox that the loop
                                    // above created.
                                    int lastIndex = OtherFolderName.LastIndexOf("\\");
                                    string strFilePath = OtherFolderName.Substring(0, lastIndex);
                                    string strLastFileName = Path.GetFileNameWithoutExtension(OtherFolderName);
                                    mboxLibOb = new MBoxLibrary.MBoxWriter(strFilePath + @"\" + strLastFileName, MBoxLibrary.MBoxMode.Append);
                                    m_strCurrentFoldPath = OtherFolderName;
                                    m_intFolderCount++;
                                    if (onFolderCountChange != null)
                                    {
                                        onFolderCountChange(m_intFolderCount);
                                    }
                                }
                                else
                                {
                                    #region
                                    // GetFileNameWithoutExtension turns "Work.sbd" into "Work", so
                                    // the writer opens "D:\Out\MBoxFiles\Work" beside the
                                    // "Work.sbd" directory.
                                    string FolderPath = Path.GetFileNameWithoutExtension(OtherFolderName);
                                    mboxLibOb = new MBoxLibrary.MBoxWriter(mboxFilePath + @"\" + FolderPath, MBoxLibrary.MBoxMode.Append);
                                    // The key keeps "Work.sbd", so on the next message of this
                                    // folder it matches mboxFilePath plus the rebuilt "Work.sbd",
                                    // and the writer is reused.
                                    m_strCurrentFoldPath = mboxFilePath + @"\" + OtherFolderName;
                                    m_intFolderCount++;
                                    if (onFolderCountChange != null)
                                    {
                                        onFolderCountChange(m_intFolderCount);
                                    }
                                    #endregion
                                }


                            }

                            try
                            {
                                f_strCheckStatus = mboxLibOb.AddMailFromPath(Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml"));
                                if (f_strCheckStatus == "")
                                {
                                    m_emlCount++;
                                    if (onEmlCountChange != null)
                                    {
                                        onEmlCountChange(m_emlCount);
                                    }
                                    MessageClassNSF.Flage = true;
                                    // Like Spam, the default case raises Flage and deletes the EML
                                    // file only once the writer accepts the message.
                                    deleteFile(eachEMLPath);
                                }
                                else
                                {
                                    ExceptionLogger.LogError(m_ClassName, "message not converted = " + Subject);
                                }
                            }
                            catch (System.Exception e22)
                            {
                                ExceptionLogger.LogInformation("Commented line no. 9594");
                                ExceptionLogger.LogError(m_ClassName, "TwentySecond Exception Catch : failed to save to message,  Saving in Default Folder with Exception " + e22.Message);
                                ExceptionLogger.LogError(m_ClassName, "TwentySecond Exception Catch : failed to save to message,  Saving in Default Folder with Exception " + e22.StackTrace);
                            }
                            break;
                    }
                }
                else
                {
                    String newFullPath;
                    // newFullPath is the EML path that SaveEml wrote. Every flat case deletes it
                    // once its message is accepted and leaves it in place otherwise.
                    newFullPath = Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml");
                    // This branch creates no directories: every mailbox file goes straight into
                    // MessageClassNSF.DestinationPath. Unlike the hierarchy branch, every case
                    // here sets Flage on success.
                    switch (p_FolderName)
                    {
                        // Flat mode: each named folder maps to "<DestinationPath>\<name>.mbox",
                        // opened for append so earlier runs are kept.
                        case "Inbox":
                            // DestinationPath "D:\Out" and "Inbox" key the folder as
                            // "D:\Out\Inbox" while the file is "D:\Out\Inbox.mbox"; later calls
                            // compare the key without the extension.
                            if (m_strCurrentFoldPath != null && m_strCurrentFoldPath.CompareTo(MessageClassNSF.DestinationPath + @"\" + p_FolderName) != 0)
                            {
                                // Every flat named case clears the key before SaveMBox, so a save
                                // that throws leaves no current folder and the next call opens a
                                // fresh writer.
                                m_strCurrentFoldPath = null;
                                mboxLibOb.SaveMBox();
                            }

                            if (m_strCurrentFoldPath == null)
                            {
                                mboxLibOb = new MBoxLibrary.MBoxWriter(MessageClassNSF.DestinationPath + @"\" + p_FolderName + ".mbox", MBoxLibrary.MBoxMode.Append);
                                m_strCurrentFoldPath = MessageClassNSF.DestinationPath + @"\" + p_FolderName;
                                m_intFolderCount++;
                                if (onFolderCountChange != null)
                                {
                                    onFolderCountChange(m_intFolderCount);
                                }
                            }

                            try
                            {
                                // AddMailFromPath rebuilds the EML path instead of using
                                // newFullPath, and both name the same file.
                                f_strCheckStatus = mboxLibOb.AddMailFromPath(Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml"));
                                if (f_strCheckStatus == "")
                                {
                                    m_emlCount++;
                                    if (onEmlCountChange != null)
                                    {
                                        onEmlCountChange(m_emlCount);
                                    }
                                    MessageClassNSF.Flage = true;
                                    deleteFile(newFullPath);
                                }
                                else
                                {
                                    ExceptionLogger.LogError(m_ClassName, "message not converted = " + Subject);
                                }
                            }
                            catch (System.Exception e23)
                            {
                                ExceptionLogger.LogInformation("Commented line no. 9679");
                                ExceptionLogger.LogError(m_ClassName, "TwentyFour Exception Catch : failed to save to message, Saving in Default Folder with Exception" + e23.Message);
                                ExceptionLogger.LogError(m_ClassName, "TwentyFour Exception Catch : failed to save to message, Saving in Default Folder with Exception" + e23.StackTrace);
                            }
                            break;
                        // Draft, Sent Items and Trash in this branch differ from Inbox only in the
                        // file name and in the log text.
                        case "Draft":
                            if (m_strCurrentFoldPath != null && m_strCurrentFoldPath.CompareTo(MessageClassNSF.DestinationPath + @"\" + p_FolderName) != 0)
                            {
                                m_strCurrentFoldPath = null;
                                mboxLibOb.SaveMBox();
                            }

                            if (m_strCurrentFoldPath == null)
                            {
                                // Draft's file here is "<DestinationPath>\Draft.mbox", while the
                                // hierarchy branch writes "<P_strDestPath>\Draft", so the two
                                // modes use different file names for Draft.
                                mboxLibOb = new MBoxLibrary.MBoxWriter(MessageClassNSF.DestinationPath + @"\" + p_FolderName + ".mbox", MBoxLibrary.MBoxMode.Append);
                                m_strCurrentFoldPath = MessageClassNSF.DestinationPath + @"\" + p_FolderName;
                                m_intFolderCount++;
                                if (onFolderCountChange != null)
                                {
                                    onFolderCountChange(m_intFolderCount);
                                }
                            }

                            try
                            {
                                f_strCheckStatus = mboxLibOb.AddMailFromPath(Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml"));
                                if (f_strCheckStatus == "")
                                {
                                    m_emlCount++;
                                    if (onEmlCountChange != null)
                                    {
                                        onEmlCountChange(m_emlCount);
                                    }
                                    MessageClassNSF.Flage = true;
                                    deleteFile(newFullPath);
                                }
                                else
                                {
                                    ExceptionLogger.LogError(m_ClassName, "message not converted");
                                }
                            }
                            catch (System.Exception e24)
                            {
                                ExceptionLogger.LogInformation("Commented line no. 9761");
                                ExceptionLogger.LogError(m_ClassName, "TwentyFifth Exception Catch : failed to save to message, Saving in Default Folder with Exception " + e24.Message);
                                ExceptionLogger.LogError(m_ClassName, "TwentyFifth Exception Catch : failed to save to message, Saving in Default Folder with Exception " + e24.StackTrace);
                            }
                            break;

                        case "Sent Items":
                            if (m_strCurrentFoldPath != null && m_strCurrentFoldPath.CompareTo(MessageClassNSF.DestinationPath + @"\" + p_FolderName) != 0)
                            {
                                m_strCurrentFoldPath = null;
                                mboxLibOb.SaveMBox();
                            }

                            if (m_strCurrentFoldPath == null)
                            {
                                // Append, as in the other flat cases, so a later group of Sent
                                // Items keeps the messages written before it.
                                mboxLibOb = new MBoxLibrary.MBoxWriter(MessageClassNSF.DestinationPath + @"\" + p_FolderName + ".mbox", MBoxLibrary.MBoxMode.Append);
                                m_strCurrentFoldPath = MessageClassNSF.DestinationPath + @"\" + p_FolderName;
                                m_intFolderCount++;
                                if (onFolderCountChange != null)
                                {
                                    onFolderCountChange(m_intFolderCount);
                                }
                            }

                            try
                            {
                                f_strCheckStatus = mboxLibOb.AddMailFromPath(Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml"));
                                if (f_strCheckStatus == "")
                                {
                                    m_emlCount++;
                                    if (onEmlCountChange != null)
                                    {
                                        onEmlCountChange(m_emlCount);
                                    }
                                    MessageClassNSF.Flage = true;
                                    deleteFile(newFullPath);
                                }
                                else
                                {
                                    ExceptionLogger.LogError(m_ClassName, "message not converted = " + Subject);
                                }
                            }
                            catch (System.Exception e25)
                            {
                                ExceptionLogger.LogInformation("Commented line no. 9843");
                                ExceptionLogger.LogError(m_ClassName, "TwentySix Exception Catch : failed to save to message, Saving in Default Folder with Exception " + e25.Message);
                                ExceptionLogger.LogError(m_ClassName, "TwentySix Exception Catch : failed to save to message, Saving in Default Folder with Exception " + e25.StackTrace);
                            }
                            break;
                        // Flat Trash has no 15-message limit and neither reads nor resets Count,
                        // so every Trash message is offered to the writer.
                        case "Trash":
                            if (m_strCurrentFoldPath != null && m_strCurrentFoldPath.CompareTo(MessageClassNSF.DestinationPath + @"\" + p_FolderName) != 0)
                            {
                                m_strCurrentFoldPath = null;
                                mboxLibOb.SaveMBox();
                            }

                            if (m_strCurrentFoldPath == null)
                            {
                                // Flat Trash writes "<DestinationPath>\Trash.mbox", while the
                                // hierarchy branch writes "<DestinationPath>\Trash" with no
                                // extension.
                                mboxLibOb = new MBoxLibrary.MBoxWriter(MessageClassNSF.DestinationPath + @"\" + p_FolderName + ".mbox", MBoxLibrary.MBoxMode.Append);
                                m_strCurrentFoldPath = MessageClassNSF.DestinationPath + @"\" + p_FolderName;
                                m_intFolderCount++;
                                if (onFolderCountChange != null)
                                {
                                    onFolderCountChange(m_intFolderCount);
                                }
                            }

                            try
                            {
                                f_strCheckStatus = mboxLibOb.AddMailFromPath(Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml"));
                                if (f_strCheckStatus == "")
                                {
                                    m_emlCount++;
                                    if (onEmlCountChange != null)
                                    {
                                        onEmlCountChange(m_emlCount);
                                    }
                                    MessageClassNSF.Flage = true;
                                    deleteFile(newFullPath);
                                }
                                else
                                {
                                    ExceptionLogger.LogError(m_ClassName, "message not converted = " + Subject);
                                }
                            }
                            catch (System.Exception e26)
                            {
                                ExceptionLogger.LogInformation("Commented line no. 9925");
                                ExceptionLogger.LogError(m_ClassName, "TwentySeven Exception Catch : failed to save to message, Saving in Default Folder with Exception " + e26.Message);
                                ExceptionLogger.LogError(m_ClassName, "TwentySeven Exception Catch : failed to save to message, Saving in Default Folder with Exception " + e26.StackTrace);
                            }
                            break;
                        // Spam's file here is "<DestinationPath>\Spam.mbox", while the hierarchy
                        // branch leaves the same name without an extension, so the two modes write
                        // different files for Spam.
                        case "Spam":
                            if (m_strCurrentFoldPath != null && m_strCurrentFoldPath.CompareTo(MessageClassNSF.DestinationPath + @"\" + p_FolderName) != 0)
                            {
                                m_strCurrentFoldPath = null;
                                mboxLibOb.SaveMBox();
                            }

                            if (m_strCurrentFoldPath == null)
                            {
                                mboxLibOb = new MBoxLibrary.MBoxWriter(MessageClassNSF.DestinationPath + @"\" + p_FolderName + ".mbox", MBoxLibrary.MBoxMode.Append);
                                m_strCurrentFoldPath = MessageClassNSF.DestinationPath + @"\" + p_FolderName;
                                m_intFolderCount++;
                                if (onFolderCountChange != null)
                                {
                                    onFolderCountChange(m_intFolderCount);
                                }
                            }
                            try
                            {
                                // This case opens a new writer on the same file for every message,
                                // in addition to the one set up above; the one open is saved first.
                                mboxLibOb.SaveMBox();
                                // On a folder switch, the writer opened just above is saved at
                                // once, without any mail, and replaced here. Each Spam message is
                                // therefore added through a writer of its own.
                                mboxLibOb = new MBoxLibrary.MBoxWriter(MessageClassNSF.DestinationPath + @"\" + p_FolderName + ".mbox", MBoxLibrary.MBoxMode.Append);
                                f_strCheckStatus = mboxLibOb.AddMailFromPath(Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml"));
                                if (f_strCheckStatus == "")
                                {
                                    m_emlCount++;
                                    if (onEmlCountChange != null)
                                    {
                                        onEmlCountChange(m_emlCount);
                                    }
                                    MessageClassNSF.Flage = true;
                                    deleteFile(newFullPath);
                                }
                                else
                                {
                                    ExceptionLogger.LogError(m_ClassName, "message not converted = " + Subject);
                                }
                            }
                            catch (System.Exception e27)
                            {
                                ExceptionLogger.LogInformation("Commented line no. 10007");
                                ExceptionLogger.LogError(m_ClassName, "TwentyEight Exception Catch : failed to save to message, Saving in Default Folder with Exception " + e27.Message);
                                ExceptionLogger.LogError(m_ClassName, "TwentyEight Exception Catch : failed to save to message, Saving in Default Folder with Exception " + e27.StackTrace);
                            }
                            break;
                        // Flat Dasherboard uses "<DestinationPath>\Dasherboard.mbox", the same
                        // file the hierarchy branch writes for Dasherboard.
                        case "Dasherboard":
                            if (m_strCurrentFoldPath != null && m_strCurrentFoldPath.CompareTo(MessageClassNSF.DestinationPath + @"\" + p_FolderName) != 0)
                            {
                                m_strCurrentFoldPath = null;
                                mboxLibOb.SaveMBox();
                            }

                            if (m_strCurrentFoldPath == null)
                            {
                                mboxLibOb = new MBoxLibrary.MBoxWriter(MessageClassNSF.DestinationPath + @"\" + p_FolderName + ".mbox", MBoxLibrary.MBoxMode.Append);
                                m_strCurrentFoldPath = MessageClassNSF.DestinationPath + @"\" + p_FolderName;
                                m_intFolderCount++;
                                if (onFolderCountChange != null)
                                {
                                    onFolderCountChange(m_intFolderCount);
                                }
                            }
                            try
                            {
                                // As with Spam, a new writer on the same file is opened for each
                                // message, once the one open is saved.
                                mboxLibOb.SaveMBox();
                                // After its message is added, this per-message writer stays open.
                                // It is saved on the next Dasherboard message or on the next
                                // folder switch.
                                mboxLibOb = new MBoxLibrary.MBoxWriter(MessageClassNSF.DestinationPath + @"\" + p_FolderName + ".mbox", MBoxLibrary.MBoxMode.Append);
                                f_strCheckStatus = mboxLibOb.AddMailFromPath(Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml"));
                                if (f_strCheckStatus == "")
                                {
                                    m_emlCount++;
                                    if (onEmlCountChange != null)
                                    {
                                        onEmlCountChange(m_emlCount);
                                    }
                                    MessageClassNSF.Flage = true;
                                    deleteFile(newFullPath);
                                }
                                else
                                {
                                    ExceptionLogger.LogError(m_ClassName, "message not converted = " + Subject);
                                }
                            }
                            catch (System.Exception e28)
                            {
                                ExceptionLogger.LogInformation("Commented line no. 10089");
                                ExceptionLogger.LogError(m_ClassName, "TwentyNine Exception Catch : failed to save to message, Saving in Default Folder with Exception " + e28.Message);
                                ExceptionLogger.LogError(m_ClassName, "TwentyNine Exception Catch : failed to save to message, Saving in Default Folder with Exception " + e28.StackTrace);
                            }
                            break;
                        default:
                            // Only the last level of the folder name gives the file name, so
                            // nested folders with the same leaf name end up in separate numbered
                            // files.
                            string folderPathWithName = Path.GetFileName(OtherFolderName);
                            // The key joins DestinationPath with the whole OtherFolderName, such
                            // as "D:\Out\Projects\Clients", while the file name takes only
                            // "Clients".
                            if (m_strCurrentFoldPath != null && m_strCurrentFoldPath.CompareTo(MessageClassNSF.DestinationPath + @"\" + OtherFolderName) != 0)
                            {
                                m_strCurrentFoldPath = null;
                                mboxLibOb.SaveMBox();
                            }

                            if (m_strCurrentFoldPath == null)
                            {
                                // A free file name is found by adding a number, for example
                                // "Work.mbox", then "Work1.mbox", "Work2.mbox". A folder that is
                                // opened again later gets a new file, not the earlier one.
                                string newFileName = MessageClassNSF.DestinationPath + @"\" + folderPathWithName + ".mbox";
                                int newCounter = 1;
                                // The loop ends at the first free name, with no upper bound on the
                                // number. A folder whose own name ends in a digit can meet another
                                // folder's numbered files: with "Work1.mbox" already taken as the
                                // second file of "Work", a folder named "Work1" gets
                                // "Work11.mbox".
                                while (File.Exists(newFileName))
                                {
                                    newFileName = MessageClassNSF.DestinationPath + @"\" + folderPathWithName + newCounter + ".mbox";
                                    newCounter++;
                                }

                                // Create mode is fine here because the loop above has already made
                                // sure the file name is new.
                                mboxLibOb = new MBoxLibrary.MBoxWriter(newFileName, MBoxLibrary.MBoxMode.Create);
                                // The current-folder key uses the full OtherFolderName, not the
                                // numbered file name. A switch back to this folder therefore opens
                                // a further numbered file.
                                m_strCurrentFoldPath = MessageClassNSF.DestinationPath + @"\" + OtherFolderName;
                                // Each numbered file opened here raises the folder count, so a
                                // custom folder that arrives in three separate stretches counts
                                // three times.
                                m_intFolderCount++;
                                if (onFolderCountChange != null)
                                {
                                    onFolderCountChange(m_intFolderCount);
                                }
                            }
                            try
                            {
                                // Messages go to the numbered file just created, or to the one
                                // opened for this folder earlier in the current stretch.
                                f_strCheckStatus = mboxLibOb.AddMailFromPath(Path.Combine(p_DestFoldPath, m_notesID + "_" + DocumentID + ".eml"));
                                if (f_strCheckStatus == "")
                                {
                                    m_emlCount++;
                                    if (onEmlCountChange != null)
                                    {
                                        onEmlCountChange(m_emlCount);
                                    }
                                    MessageClassNSF.Flage = true;
                                    deleteFile(newFullPath);
                                }
                                else
                                {
                                    ExceptionLogger.LogError(m_ClassName, "message not converted = " + Subject);
                                }
                            }
                            catch (System.Exception e29)
                            {
                                ExceptionLogger.LogInformation("Commented line no. 10189");
                                ExceptionLogger.LogError(m_ClassName, "Thirty Exception Catch : failed to save to message, Saving in Default Folder with Exception " + e29.Message);
                                ExceptionLogger.LogError(m_ClassName, "Thirty Exception Catch : failed to save to message, Saving in Default Folder with Exception " + e29.StackTrace);
                            }
                            break;
                    }
                }
            }
            catch (System.Exception e30)
            {
                // This last catch logs anything the inner blocks let through and returns without
                // rethrowing, so the caller sees no sign of the failure except the log.
                ExceptionLogger.LogInformation("Commented line no. 10200");
                ExceptionLogger.LogError(m_ClassName, "Thirty First Exception Catch : failed to save to message, Exception " + e30.Message);
                ExceptionLogger.LogError(m_ClassName, "Thirty First Exception Catch : failed to save to message, Exception " + e30.StackTrace);
            }
            finally
            {
                // The COM mail object is always released here, including when creation or saving
                // failed. A null object is skipped.
                if (m_oMail != null)
                {
                    // ReleaseComObject drops the runtime's reference to the COM object now rather
                    // than at garbage collection.
                    Marshal.ReleaseComObject(m_oMail);
                    m_oMail = null;
                }
            }
        }
        #endregion
    }

}
