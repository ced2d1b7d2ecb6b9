/*
 * Reads the calendar, to-do and journal views of the open Notes database (m_NotesDatabase) and
 * hands each document to per-document handlers, with helpers for attachment extraction, MBox
 * writer reuse, file cleanup and priority mapping. Each view method makes two passes: it walks the
 * view and keeps only the NoteIDs, releasing every COM document as it goes, then reopens each
 * document by ID, passes it to accessCalendarAndToDoDocument or accessJournalDocument, and
 * releases it. Shared fields include m_strCurrentFoldPath, the cached MBox folder path;
 * m_AttachCnt, the counter for collision subfolders; and m_emlCount, which caps output when
 * Util.IsFullVersion() is false.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Domino;
using System.IO;
using PrinoVex;
using PrinoVex.Gadgets;
using System.Windows.Forms;

namespace PrinoVex
{
    /// <summary>
    /// This class converts lotus notes file to MBox
    /// </summary>
    public partial class NSFReader : FileTextReader
    {
        /// <summary>
        /// Before creating file it checks if that folder is created  or not
        /// </summary>
        /// <param name="OtherFolderName">It is the folder name of those email</param>
        /// <returns>MBox</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MBoxLibrary.MBoxWriter InitMboxObject(string OtherFolderName, MBoxLibrary.MBoxWriter mboxLibOb)
        {          
            // m_strCurrentFoldPath remembers the folder path of the writer last opened here. If it
            // differs from DestinationPath\OtherFolderName it is cleared so that a new writer is
            // created below. Example: the cache holds "D:\out\Inbox" and "Sent" is requested, so
            // the compare is non-zero, the cache becomes null, and a writer opens on
            // "D:\out\Sent.mbox".
            if (m_strCurrentFoldPath != null)
            {
                // string.CompareTo is a culture-sensitive comparison, and any non-zero result
                // counts as a different folder.
                if (m_strCurrentFoldPath.CompareTo(MessageClassNSF.DestinationPath + "\\" + OtherFolderName) != 0)
                    m_strCurrentFoldPath = null;
            }
            // When the cached path matches, no writer is created and the mboxLibOb argument is
            // returned as given. The result is then only as usable as the writer the caller passed
            // in.
            if (m_strCurrentFoldPath == null)
            {
                // before creating inbox check whether its exists, if its exists just append                  
                mboxLibOb = new MBoxLibrary.MBoxWriter(MessageClassNSF.DestinationPath + "\\" + OtherFolderName + ".mbox", MBoxLibrary.MBoxMode.Append);
                // The path is cached without the ".mbox" extension, in the same form that the
                // comparison above builds.
                m_strCurrentFoldPath = MessageClassNSF.DestinationPath + "\\" + OtherFolderName;
            }
            return mboxLibOb;
        }

        /// <summary>
        /// Deletes file
        /// </summary>
        /// <param name="f_strFileName">filename</param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void deleteFile(string f_strFileName)
        {
            try
            {
                // File.Delete does not throw when the file is absent. Other failures, such as a
                // locked file or denied access, are logged and swallowed, so callers get no error
                // signal.
                File.Delete(f_strFileName);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogError(m_ClassName, "deleteFile", e);

            }
        }

        /// <summary>
        /// Deletes the Folder if exists
        /// </summary>
        /// <param name="f_strFileName">file name</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void deleteFolder(string f_strFileName)
        {
            try
            {
                // Directory.Delete without the recursive flag throws when the directory is not
                // empty. That case and every other failure only reach the log.
                Directory.Delete(f_strFileName);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogError(m_ClassName, "deleteFolder", e);

            }
        }

        /// <summary>
        /// Get all the attachments
        /// </summary>
        /// <param name="docAttachment">document holding the attachments</param>
        /// <param name="FolderName">folder name of the document</param>
        /// <param name="p_strAttachmentPath">path the attachments are extracted to</param>
        /// <param name="p_strSubject">subject of the document</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ArrayList getMailAttachments(NotesDocument docAttachment, string FolderName, string p_strAttachmentPath,string p_strSubject)
        {
            // Returns the full paths of the attachments extracted to p_strAttachmentPath. The list
            // is empty when there are none. If something fails partway, the list holds whatever
            // was extracted before the failure.
            ArrayList attachments = null;
            string strFilePath = null;

            try
            {
                attachments = new ArrayList();

                // If Items is not an array, arrItems is null and the Length access throws into the
                // outer catch, which yields an empty list.
                var arrItems = docAttachment.Items as System.Array;
                string[] nameParts=null;
                if (arrItems.Length > 0)
                {

                    foreach (NotesItem item in arrItems)
                    {
                        // Only items named $FILE, compared case-insensitively through ToUpper, are
                        // treated as attachment name lists.
                        if (item.Name.ToUpper() == "$FILE")
                        {
                            object obj = ((object[])item.Values)[0];
                            // Each value of the $FILE item is an attachment name passed to
                            // GetAttachment. A null value ends the scan of this item, and names
                            // that GetAttachment does not resolve are skipped.
                            foreach (object att in (object[])item.Values)
                            {
                                if (att == null)
                                    break;
                                NotesEmbeddedObject embeddedObject = docAttachment.GetAttachment(att.ToString());
                                if (embeddedObject != null)
                                {
                                    string strAttachementName = att.ToString();
                                    
                                    if (strAttachementName != null && strAttachementName != "")
                                    {
                                        // For a name containing commas, only the last segment is
                                        // kept. Example: "a,b,report.pdf" becomes "report.pdf".
                                        if (strAttachementName.Contains(","))
                                        {
                                            nameParts = strAttachementName.Split(',');
                                            strAttachementName = nameParts[nameParts.Length-1];
                                        }
                                        // Every character invalid in a file name is replaced with
                                        // '_', so "q1:q2.txt" becomes "q1_q2.txt".
                                        char[] invalids = System.IO.Path.GetInvalidFileNameChars();
                                        foreach (char invalidChar in invalids)
                                        {
                                            strAttachementName = strAttachementName.Replace(invalidChar, '_');
                                        }
                                        
                                        FileInfo tempFile = new FileInfo(Path.Combine(p_strAttachmentPath, strAttachementName));
                                        // If a file with that name already exists, m_AttachCnt is
                                        // incremented and the file goes into a fresh subfolder.
                                        // Example: with m_AttachCnt at 4, the target becomes
                                        // p_strAttachmentPath\attach5\name. The counter is a
                                        // field, so numbering continues across documents.
                                        if (tempFile.Exists)
                                        {
                                            m_AttachCnt++;
                                            string tempNewDestFolderPath = Path.Combine(p_strAttachmentPath, "attach"+m_AttachCnt);
                                            System.IO.Directory.CreateDirectory(tempNewDestFolderPath);
                                            
                                            strFilePath = Path.Combine(tempNewDestFolderPath, strAttachementName);
                                            try
                                            {
                                                // The path is added to the result only after
                                                // ExtractFile succeeds. A failed extraction is
                                                // logged with the folder and file name, and the scan
                                                // moves on to the next value.
                                                embeddedObject.ExtractFile(strFilePath);
                                                attachments.Add(strFilePath);
                                                

                                            }
                                            catch (Exception e)
                                            {
                                                ExceptionLogger.LogError(m_ClassName, "embeddedObject.ExtractFile()", e);
                                                ExceptionLogger.LogInformation("FolderName : " + FolderName);
                                                ExceptionLogger.LogInformation("Filename : " + strAttachementName);

                                            }
                                         
                                        }
                                        else
                                        {
                                            // There is no name collision, so the file is extracted
                                            // directly into p_strAttachmentPath.
                                            strFilePath = Path.Combine(p_strAttachmentPath, strAttachementName);
                                            try
                                            {
                                                embeddedObject.ExtractFile(strFilePath);
                                                attachments.Add(strFilePath);

                                            }
                                            catch (Exception e)
                                            {
                                                ExceptionLogger.LogError(m_ClassName, "embeddedObject.ExtractFile()", e);
                                                ExceptionLogger.LogInformation("FolderName : " + FolderName);
                                                ExceptionLogger.LogInformation("Filename : " + strAttachementName);

                                            }

                                        }
                                    }
                                }
                                // cleanup

                                if (embeddedObject != null)
                                    Marshal.ReleaseComObject(embeddedObject);
                                // Each embedded object is released inside the loop, so at most one
                                // is held at a time.
                                embeddedObject = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) 
            { 
                // Any unexpected failure ends the whole scan. Only the subject is logged here, not
                // the exception itself.
                ExceptionLogger.LogInformation("Unable to Extract attachment of this document" + p_strSubject);
            }
            
            return attachments;
        }

        /// <summary>
        /// Gets the delivery priority code
        /// </summary>
        /// <param name="DeliveryPriority">overwritten by the mapped value</param>
        /// <param name="Delivery">mail delivery priority</param>
        /// <returns></returns>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int getDeliveryPriority(int DeliveryPriority, string Delivery)
        {
            // The incoming DeliveryPriority value is always overwritten. LOW and any unrecognised
            // text map to 1, NORMAL maps to 0, and HIGH maps to 2. Example: "High" becomes "HIGH"
            // and returns 2. A null Delivery throws at ToUpper.
            switch (Delivery.ToUpper())
            {
                case "LOW":
                    DeliveryPriority = 1;
                    break;
                case "NORMAL":
                    DeliveryPriority = 0;
                    break;
                case "HIGH":
                    DeliveryPriority = 2;
                    break;
                default:
                    DeliveryPriority = 1;
                    break;
            }
            return DeliveryPriority;
        }

        #region AlltoDoCalendarcode
        /// <summary>
        /// access all the document in Calendar Folder
        /// </summary>       
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void accessCalenderView(string p_AttachmentPath,string p_DestFolderPath)
        {
            // First pass: collect NoteIDs from the ($Calendar) view. Second pass: reopen each
            // document by ID and process it. This keeps only one view-walk document alive at a
            // time.
            NotesView nv1 = null;
            NotesDocument nd = null;
            string strViewname = null;
            string v_strFolderName = null;
            int totalMails = 0;

            try
            {
                // Trim strips '(', '$' and ')' from both ends, so "($Calendar)" yields the view
                // name "Calendar", which is used for the subfolder and the log text.
                v_strFolderName = "($Calendar)";
                nv1 = m_NotesDatabase.GetView(v_strFolderName);
                strViewname = v_strFolderName.Trim(new char[] { '(', '$', ')' });

                #region more than one document
                if (nv1 != null)
                {
                    // With folder hierarchy on, output goes into a subfolder named after the view.
                    // The path returned by getFolderName is the one created and passed on to the
                    // document handler.
                    if (m_considerFolderHier)
                    {
                        p_DestFolderPath = Path.Combine(p_DestFolderPath, strViewname);
                        p_DestFolderPath = getFolderName(p_DestFolderPath, false);
                        createFolder(p_DestFolderPath);
                    }

                    nd = nv1.GetFirstDocument();
                    // get all view documents
                    if (nd != null)
                    {
                        int TotalViewDocument = 0, processedDocuments = 0, emptyDocCount = 0;
                        bool hasEntries = false;
                        ArrayList arrlistNoteID = null;
                        // The entry count caps the first pass. If the count is zero, hasEntries
                        // stays false and nothing is processed, even though a first document
                        // exists.
                        if (nv1.AllEntries.Count > 0)
                        {
                            TotalViewDocument = nv1.AllEntries.Count;
                            hasEntries = true;
                        }
                        try
                        {
                            if (hasEntries)
                            {

                                arrlistNoteID = new ArrayList();
                                for (int i = 0; i < TotalViewDocument; i++)
                                {
                                    // The first pass records IDs only; no document content is read
                                    // here.
                                    arrlistNoteID.Add(nd.NoteID);

                                    NotesDocument tempdoc = nd;
                                    // The next document is fetched before the current one is
                                    // released, because GetNextDocument needs the current document
                                    // as its anchor.
                                    nd = nv1.GetNextDocument(nd);

                                    // Released before the end-of-view check, so the last
                                    // document is released too.
                                    Marshal.ReleaseComObject(tempdoc);
                                    if (nd == null)
                                        break;
                                    tempdoc = null;

                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // if folder doesnot have the total document need to exception handling not to terminate loop
                            ExceptionLogger.LogError(m_ClassName, "While reading View" + strViewname + ":", e);
                        }
                        // nd is still set when the loop stopped on the count rather than at the
                        // end of the view, or when an exception cut the walk short. It is released
                        // here so the second pass starts clean.
                        if (nd != null)
                            Marshal.ReleaseComObject(nd);
                        nd = null;

                        if (hasEntries)
                        {

                            try
                            {
                                for (int i = 0; i < arrlistNoteID.Count; i++)
                                {
                                    // In a non-full version, processing stops once m_emlCount
                                    // reaches 50 or more. The return still runs the finally block.
                                    // m_emlCount is not changed in this method.
                                    if (!Util.IsFullVersion())
                                    {
                                        if (m_emlCount > 49)
                                            return;
                                    }
                                    // Each document is reopened from its NoteID string. A null
                                    // result is still passed to the handler and counted in
                                    // emptyDocCount.
                                    nd = m_NotesDatabase.GetDocumentByID(arrlistNoteID[i].ToString());
                                    accessCalendarAndToDoDocument(p_AttachmentPath, nd, strViewname, p_DestFolderPath, i);                                    
                                    processedDocuments++;
                                    if (nd == null)
                                        emptyDocCount++;
                                    if (nd != null)
                                        Marshal.ReleaseComObject(nd);
                                    // The document is released before the next ID is opened.
                                    nd = null;
                                }
                            }
                            catch (Exception e)
                            {
                                // if folder doesnot have the total document 
                                // need to exception handling not to terminate loop
                                ExceptionLogger.LogError(m_ClassName, "accessCalenderView(" + strViewname + ")", e);
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                ExceptionLogger.LogError(m_ClassName, "accessCalenderView()", e);
                ExceptionLogger.LogInformation("Unable to access "+v_strFolderName);
            }
            finally
            {
                // Cleanup covers early returns and exceptions, releasing whatever document and
                // view are still held.
                if (nd != null)
                    Marshal.ReleaseComObject(nd);
                nd = null;
                if (nv1 != null)
                    Marshal.ReleaseComObject(nv1);
                nv1 = null;

            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void accessToDoView(string p_AttachmentPath, string p_DestFolderPath)
        {
            NotesView nv1 = null;
            NotesDocument nd = null;
            string strViewname = null;
            string v_strFolderName = null;
            int totalMails = 0;

            try
            {
                v_strFolderName = "($TodoByDate)";
                nv1 = m_NotesDatabase.GetView(v_strFolderName);
                strViewname = v_strFolderName.Trim(new char[] { '(', '$', ')' });

                #region more than one document
                if (nv1 != null)
                {
                    if (m_considerFolderHier)
                    {
                        p_DestFolderPath = Path.Combine(p_DestFolderPath, strViewname);
                        p_DestFolderPath = getFolderName(p_DestFolderPath, false);
                        createFolder(p_DestFolderPath);
                    }

                    nd = nv1.GetFirstDocument();
                    // get all view documents
                    if (nd != null)
                    {
                        int TotalViewDocument = 0, processedDocuments = 0, emptyDocCount = 0;
                        bool hasEntries = false;
                        ArrayList arrlistNoteID = null;
                        if (nv1.AllEntries.Count > 0)
                        {
                            TotalViewDocument = nv1.AllEntries.Count;
                            hasEntries = true;
                        }
                        try
                        {
                            if (hasEntries)
                            {

                                arrlistNoteID = new ArrayList();
                                for (int i = 0; i < TotalViewDocument; i++)
                                {
                                    arrlistNoteID.Add(nd.NoteID);

                                    NotesDocument tempdoc = nd;
                                    // The next document is fetched while the current one is still
                                    // alive, then the current one is released.
                                    nd = nv1.GetNextDocument(nd);

                                    Marshal.ReleaseComObject(tempdoc);
                                    if (nd == null)
                                        break;
                                    tempdoc = null;

                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // if folder doesnot have the total document need to exception handling not to terminate loop
                            ExceptionLogger.LogError(m_ClassName, "While reading View" + strViewname + ":", e);
                        }
                        // Releases the document left over when the count limit, or an exception,
                        // ended the first pass before the end of the view.
                        if (nd != null)
                            Marshal.ReleaseComObject(nd);
                        nd = null;

                        if (hasEntries)
                        {

                            try
                            {
                                for (int i = 0; i < arrlistNoteID.Count; i++)
                                {
                                    // The same non-full-version limit applies: the method returns
                                    // once m_emlCount exceeds 49.
                                    if (!Util.IsFullVersion())
                                    {
                                        if (m_emlCount > 49)
                                            return;
                                    }
                                    // Reopened by NoteID; null documents are passed on and counted
                                    // as empty.
                                    nd = m_NotesDatabase.GetDocumentByID(arrlistNoteID[i].ToString());
                                    accessCalendarAndToDoDocument(p_AttachmentPath, nd, strViewname, p_DestFolderPath, i);
                                    processedDocuments++;
                                    if (nd == null)
                                        emptyDocCount++;
                                    if (nd != null)
                                        Marshal.ReleaseComObject(nd);
                                    nd = null;
                                }
                            }
                            catch (Exception e)
                            {
                                // if folder doesnot have the total document need
                                // to exception handling not to terminate loop
                                ExceptionLogger.LogError(m_ClassName, "accessToDoView(" + strViewname + ")", e);
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                ExceptionLogger.LogError(m_ClassName, "accessToDoView()", e);
                ExceptionLogger.LogInformation("Unable to access " + v_strFolderName);
            }
            finally
            {
                // Releases the remaining document and the view on every exit path, including the
                // early return.
                if (nd != null)
                    Marshal.ReleaseComObject(nd);
                nd = null;
                if (nv1 != null)
                    Marshal.ReleaseComObject(nv1);
                nv1 = null;

            }
        }
        #endregion
        #region Journalviewcode
        /// <summary>
        /// Walks the journal view with the same two-pass pattern and hands each document to
        /// accessJournalDocument instead of the calendar and to-do handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void accessJournalView(string p_AttachmentPath, string p_DestFolderPath)
        {
            NotesView nv1 = null;
            NotesDocument nd = null;
            string strViewname = null;
            string v_strFolderName = null;
            int totalMails = 0;

            try
            {
                v_strFolderName = "($Journal)";
                nv1 = m_NotesDatabase.GetView(v_strFolderName);
                // If the ($Journal) view is not found, ($WebJournal) is tried. When both are
                // missing, nv1 stays null and nothing is processed.
                if (nv1 == null)
                {
                    v_strFolderName = "($WebJournal)";
                    nv1 = m_NotesDatabase.GetView(v_strFolderName);
                }
                // The name comes from whichever view was tried last, giving "Journal" or
                // "WebJournal" after trimming.
                strViewname = v_strFolderName.Trim(new char[] { '(', '$', ')' });

                #region more than one document
                if (nv1 != null)
                {
                    if (m_considerFolderHier)
                    {
                        p_DestFolderPath = Path.Combine(p_DestFolderPath, strViewname);
                        p_DestFolderPath = getFolderName(p_DestFolderPath, false);
                        createFolder(p_DestFolderPath);
                    }

                    nd = nv1.GetFirstDocument();
                    // get all view documents
                    if (nd != null)
                    {
                        int TotalViewDocument = 0, processedDocuments = 0, emptyDocCount = 0;
                        bool hasEntries = false;
                        ArrayList arrlistNoteID = null;
                        // As in the other views, a zero entry count skips both passes.
                        if (nv1.AllEntries.Count > 0)
                        {
                            TotalViewDocument = nv1.AllEntries.Count;
                            hasEntries = true;
                        }
                        try
                        {
                            if (hasEntries)
                            {

                                arrlistNoteID = new ArrayList();
                                for (int i = 0; i < TotalViewDocument; i++)
                                {
                                    arrlistNoteID.Add(nd.NoteID);

                                    NotesDocument tempdoc = nd;
                                    // The walk advances before the current document is released,
                                    // because GetNextDocument needs it.
                                    nd = nv1.GetNextDocument(nd);

                                    Marshal.ReleaseComObject(tempdoc);
                                    if (nd == null)
                                        break;
                                    tempdoc = null;

                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // if folder doesnot have the total document need to exception handling not to terminate loop
                            ExceptionLogger.LogError(m_ClassName, "While reading View" + strViewname + ":", e);
                        }
                        // Releases the document held when the walk stopped on the count or on an
                        // exception.
                        if (nd != null)
                            Marshal.ReleaseComObject(nd);
                        nd = null;

                        if (hasEntries)
                        {

                            try
                            {
                                for (int i = 0; i < arrlistNoteID.Count; i++)
                                {
                                   
                                     // Stops in a non-full version once m_emlCount is 50 or more.
                                     if (!Util.IsFullVersion())
                                                        {
                                                            if (m_emlCount > 49)
                                                                return;
                                                        }
                                     // Journal documents are reopened by NoteID, and the index i
                                     // is passed to the handler along with the view name and
                                     // destination path.
                                     nd = m_NotesDatabase.GetDocumentByID(arrlistNoteID[i].ToString());
                                     accessJournalDocument(p_AttachmentPath,nd, strViewname, p_DestFolderPath, i);
                                     processedDocuments++;
                                    if (nd == null)
                                        emptyDocCount++;
                                    if (nd != null)
                                        Marshal.ReleaseComObject(nd);
                                    nd = null;
                                }
                            }
                            catch (Exception e)
                            {
                                // if folder doesnot have the total document need to exception handling not to terminate loop
                                ExceptionLogger.LogError(m_ClassName, "accessJournalView(" + strViewname + ")", e);
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                ExceptionLogger.LogError(m_ClassName, "accessJournalView()", e);
                ExceptionLogger.LogInformation("Unable to access " + v_strFolderName);

            }
            finally
            {
                // Final release of the current document and the view, whether the method returned
                // normally, early or by exception.
                if (nd != null)
                    Marshal.ReleaseComObject(nd);
                nd = null;
                if (nv1 != null)
                    Marshal.ReleaseComObject(nv1);
                nv1 = null;

            }
        }
        #endregion
    }
}
