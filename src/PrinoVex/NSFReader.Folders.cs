/*
 * Walks the views and folders of an open Notes mail database and hands each qualifying mail
 * document to accessMailDocument, together with a destination folder and a folder path.
 * accessDefaultView handles one named view, and accessOtherFolders loops over the database's
 * folder views that are not excluded. Both first collect every document's NoteID while walking the
 * view, then reopen each document by ID, so only one document object is held at a time.
 * getFileName, getFolderName and RemoveSpecialCharacters turn Notes names into file-system names,
 * getViewInfo splits a folder name into its last segment and a separator count, and getAttachment
 * extracts a document's attachments to disk. COM objects are released with
 * Marshal.ReleaseComObject as soon as each step is done with them.
 */
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace PrinoVex
{
    public partial class NSFReader : FileTextReader
    {
        /// <summary>
        /// Extracts the attachments named in one document's attachment item into
        /// p_strAttachmentPath and returns their paths joined into one string. It returns null when
        /// the document has no item array, when nothing was extracted, or when any exception
        /// escapes the inner handlers.
        /// </summary>
        private static string getAttachment(Domino.NotesDocument docAttachment, string FolderName, string p_strAttachmentPath)
        {
            string result = null;
            string extractedFiles = null;
            string targetPath = null;
            // duplicateIndex is incremented once before any attachment is read, so within one call
            // every clashing name goes into the same numbered subfolder, the prefix followed by 1.
            int duplicateIndex = 0;
            try
            {
                duplicateIndex++;
                // If Items does not come back as an object array, the cast yields null and the
                // method returns null at once.
                object[] items = docAttachment.Items as object[];
                string[] nameParts = null;
                if (items == null)
                {
                    return result;
                }
                if (items.Length > 0)
                {
                    foreach (Domino.NotesItem item in items)
                    {
                        // Only items whose name matches this literal exactly are read; all other
                        // items are skipped.
                        if (item.Name != "<attachment item name>")
                        {
                            continue;
                        }
                        // Each value of the item is an attachment name. A null value stops the
                        // scan of that item's remaining values.
                        foreach (object value in (object[])item.Values)
                        {
                            if (value == null)
                            {
                                break;
                            }
                            // GetAttachment looks up the embedded object by name; a null result
                            // means there is nothing to extract for that value, and the loop moves
                            // on.
                            Domino.NotesEmbeddedObject attachment = docAttachment.GetAttachment(value.ToString());
                            if (attachment != null)
                            {
                                string attachmentName = value.ToString();
                                if (attachmentName != null && attachmentName != "")
                                {
                                    // When the name contains the marker, only the text after the
                                    // last comma is kept, so "a,b,c" becomes "c".
                                    if (attachmentName.Contains("<name separator>"))
                                    {
                                        nameParts = attachmentName.Split(new char[] { ',' });
                                        attachmentName = nameParts[nameParts.Length - 1];
                                    }
                                    // Each character that is invalid in a file name is replaced
                                    // with an underscore before the name is combined with the
                                    // folder path.
                                    foreach (char invalidChar in Path.GetInvalidFileNameChars())
                                    {
                                        attachmentName = attachmentName.Replace(invalidChar, '_');
                                    }
                                    FileInfo existingFile = new FileInfo(Path.Combine(p_strAttachmentPath, attachmentName));
                                    // If a file with this name already exists in the attachment
                                    // folder, the new copy goes into a numbered subfolder so the
                                    // earlier file is not overwritten. Directory.CreateDirectory
                                    // does nothing when the folder already exists.
                                    if (existingFile.Exists)
                                    {
                                        string duplicateFolder = Path.Combine(p_strAttachmentPath, "<duplicate folder prefix>" + duplicateIndex);
                                        Directory.CreateDirectory(duplicateFolder);
                                        targetPath = Path.Combine(duplicateFolder, attachmentName);
                                        try
                                        {
                                            attachment.ExtractFile(targetPath);
                                            // The path is appended only after ExtractFile returns.
                                            // A failed extraction is logged and the loop continues
                                            // with the next attachment.
                                            extractedFiles = extractedFiles + targetPath + "<path separator>";
                                        }
                                        catch (Exception ex)
                                        {
                                            ExceptionLogger.LogError("<class name>", "<error message: extract duplicate attachment>", ex);
                                        }
                                    }
                                    else
                                    {
                                        targetPath = Path.Combine(p_strAttachmentPath, attachmentName);
                                        try
                                        {
                                            attachment.ExtractFile(targetPath);
                                            extractedFiles = extractedFiles + targetPath + "<path separator>";
                                        }
                                        catch (Exception ex)
                                        {
                                            ExceptionLogger.LogError("<class name>", "<error message: extract attachment>", ex);
                                        }
                                    }
                                }
                            }
                            // The embedded object is released for every value, whether or not
                            // anything was extracted from it.
                            if (attachment != null)
                            {
                                Marshal.ReleaseComObject(attachment);
                            }
                            attachment = null;
                        }
                    }
                    if (extractedFiles != null && extractedFiles != "")
                    {
                        // Remove(Length - 1) drops one trailing character, the end of the
                        // separator appended after the last path.
                        result = extractedFiles.Remove(extractedFiles.Length - 1);
                    }
                    else
                    {
                        result = null;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Reads every document in the view named p_ViewName and passes each mail-form document to
        /// accessMailDocument. Any failure is logged rather than thrown, and the finally block
        /// releases the view and any document still held.
        /// </summary>
        private void accessDefaultView(string p_ViewName, string p_AttachmentPath, string p_DestFolderPath, string P_strDestPath)
        {
            Domino.NotesView view = null;
            Domino.NotesDocument document = null;
            string folderName = null;
            try
            {
                try
                {
                    view = m_NotesDatabase.GetView(p_ViewName);
                    // Trim with a character set strips '(', '$' and ')' only from the two ends, so
                    // "($Abc)" becomes "Abc" and the same characters inside the name are kept.
                    folderName = p_ViewName.Trim(new char[] { '(', '$', ')' });
                    if (view != null)
                    {
                        // With the folder hierarchy flag set, the destination is extended with the
                        // view's name, sanitized by getFolderName without the uniqueness search,
                        // and created before any document is processed.
                        if (m_considerFolderHier)
                        {
                            p_DestFolderPath = Path.Combine(p_DestFolderPath, folderName);
                            p_DestFolderPath = getFolderName(p_DestFolderPath, false);
                            createFolder(p_DestFolderPath);
                        }
                        // A view with no first document produces nothing beyond the release in the
                        // finally block.
                        document = view.GetFirstDocument();
                        if (document != null)
                        {
                            int entryCount = 0;
                            int index = 0;
                            ArrayList noteIds = null;
                            ExceptionLogger.LogInformation("<information message: reading default view>");
                            ExceptionLogger.LogInformation("<information message: view>" + folderName + "<information message: entry count>" + view.AllEntries.Count);
                            // The entry count caps the first loop, and a null from GetNextDocument
                            // ends it earlier.
                            if (view.AllEntries.Count > 0)
                            {
                                entryCount = view.AllEntries.Count;
                                noteIds = new ArrayList();
                                try
                                {
                                    // Only NoteIDs are kept. GetNextDocument needs the current
                                    // document, so it is saved as previousDocument and released
                                    // only after the next one has been fetched.
                                    for (; index < entryCount; index++)
                                    {
                                        noteIds.Add(document.NoteID);
                                        Domino.NotesDocument previousDocument = document;
                                        document = view.GetNextDocument(document);
                                        Marshal.ReleaseComObject(previousDocument);
                                        if (document == null)
                                        {
                                            // At the end of the view the last document is already
                                            // released.
                                            break;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure part-way through keeps the IDs collected so far,
                                    // and those documents are still processed below.
                                    ExceptionLogger.LogError(m_ClassName, "<error message: collecting documents of view>" + folderName + "<error message suffix>", ex);
                                }
                                // Releases whichever document the loop stopped on, whether the
                                // count ran out first or it ran into an exception.
                                if (document != null)
                                {
                                    Marshal.ReleaseComObject(document);
                                }
                                document = null;
                                try
                                {
                                    // Second pass: each ID is reopened with GetDocumentByID, so
                                    // the walk over the view is finished before any document is
                                    // processed.
                                    for (int docIndex = 0; docIndex < noteIds.Count; docIndex++)
                                    {
                                        try
                                        {
                                            document = m_NotesDatabase.GetDocumentByID(noteIds[docIndex].ToString());
                                            // The first value of the form item decides whether the
                                            // document is mail. If indexing or the cast fails, the
                                            // per-document catch below logs the NoteID and the
                                            // loop goes on to the next ID.
                                            string form = ((object[])document.GetItemValue("<form item name>"))[0].ToString();
                                            // The comparison is made on the upper-cased form, so
                                            // the match ignores case. An empty form also counts as
                                            // mail.
                                            if (form == "" || form.ToUpper() == "<mail form 1>" || form.ToUpper() == "<mail form 2>" || form.ToUpper() == "<mail form 3>" || form.ToUpper() == "<mail form 4>" || form.ToUpper() == "<mail form 5>" || form.ToUpper() == "<mail form 6>")
                                            {
                                                // Documents in the two named views are skipped by
                                                // exact name comparison, even when their form
                                                // matches.
                                                if (!(view.Name == "<excluded view 1>") && !(view.Name == "<excluded view 2>"))
                                                {
                                                    // docIndex is this document's position among the
                                                    // collected IDs. The view's name also names its
                                                    // mbox, so each default view has its own.
                                                    accessMailDocument(p_AttachmentPath, document, folderName, p_DestFolderPath, docIndex, folderName, P_strDestPath);
                                                }
                                            }
                                            // Each document is released once it has been handled,
                                            // whether or not it was passed on, so only one is open
                                            // at a time.
                                            if (document != null)
                                            {
                                                Marshal.ReleaseComObject(document);
                                            }
                                            document = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ExceptionLogger.LogError(m_ClassName, "<error message: reading document of view>" + folderName + "<error message: note id>" + noteIds[docIndex] + "<error message suffix>", ex);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ExceptionLogger.LogError(m_ClassName, "<error message: processing documents of view>" + folderName + "<error message suffix>", ex);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures in opening the view or creating its folder and records
                    // which view name was requested.
                    ExceptionLogger.LogError(m_ClassName, "<error message: accessDefaultView>", ex);
                    ExceptionLogger.LogInformation("<information message: failed view>" + p_ViewName);
                }
            }
            finally
            {
                // Releases whatever is still held if an exception left it behind. Both variables
                // are set to null after release, so nothing is released twice.
                if (document != null)
                {
                    Marshal.ReleaseComObject(document);
                }
                document = null;
                if (view != null)
                {
                    Marshal.ReleaseComObject(view);
                }
                view = null;
            }
        }

        /// <summary>
        /// Turns a path-like name into one sanitized file name. It trims trailing dots and
        /// whitespace, substitutes the default name for an empty result, splits on backslashes and
        /// cleans each segment, rejoins the segments, caps the length at 220 and appends the
        /// suffix. For example, "A.b\c." loses its trailing dot, splits into "A.b" and "c", and
        /// becomes "A_b", the separator, then "c". A null input throws on TrimEnd and yields null.
        /// </summary>
        private string getFileName(string destPath)
        {
            string result;
            try
            {
                destPath = destPath.TrimEnd(new char[] { '.' });
                destPath = destPath.Trim();
                char[] invalidChars = Path.GetInvalidFileNameChars();
                if (string.IsNullOrEmpty(destPath))
                {
                    destPath = "<default file name>";
                }
                string[] segments = destPath.Split(new char[] { '\\' });
                destPath = "";
                for (int index = 0; index < segments.Length; index++)
                {
                    string segment = segments[index];
                    foreach (char invalidChar in invalidChars)
                    {
                        segment = segment.Replace(invalidChar, '_');
                    }
                    // Dots inside a segment become underscores as well, so no segment can look
                    // like it carries an extension.
                    segment = segment.Replace('.', '_');
                    destPath = destPath + segment.Trim() + "<segment separator>";
                }
                // Removes the one character appended after the last segment.
                destPath = destPath.Substring(0, destPath.Length - 1);
                string trimmed = destPath.Trim();
                // The 220-character cap is applied before the suffix is added, so the returned
                // name can be longer than 220 by the suffix's length.
                if (trimmed.Length > 220)
                {
                    trimmed = trimmed.Substring(0, 220);
                }
                result = trimmed.Trim() + "<file name suffix>";
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError(m_ClassName, "<error message: getFileName>", ex);
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Maps each character one for one: ASCII letters and digits, '.', '_', ' ' and '\' are
        /// kept, and everything else becomes '_', so the length is preserved. For example, "a-b\c!"
        /// becomes "a_b\c_". A null input throws in the foreach, the error is logged, and an empty
        /// string is returned.
        /// </summary>
        public static string RemoveSpecialCharacters(string str)
        {
            StringBuilder builder = new StringBuilder();
            try
            {
                foreach (char ch in str)
                {
                    if ((ch >= '0' && ch <= '9') || (ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || ch == '.' || ch == '_' || ch == ' ' || ch == '\\')
                    {
                        builder.Append(ch);
                    }
                    else
                    {
                        builder.Append('_');
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogInformation("<information message: RemoveSpecialCharacters failed>");
                ExceptionLogger.LogError("<class name>", "<error message: RemoveSpecialCharacters>", ex);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Sanitizes a directory path in the same way as getFileName, except that the first segment
        /// is only trimmed, so a root such as a drive name keeps its colon. When folderCreate is
        /// true, it instead returns the first candidate path that does not yet exist, trying
        /// numbered variants of the untruncated base path. The calls shown all pass false.
        /// </summary>
        private string getFolderName(string destPath, bool folderCreate)
        {
            string result;
            try
            {
                destPath = destPath.TrimEnd(new char[] { '.' });
                destPath = destPath.Trim();
                char[] invalidChars = Path.GetInvalidFileNameChars();
                if (string.IsNullOrEmpty(destPath))
                {
                    destPath = "<default folder name>";
                }
                string[] segments = destPath.Split(new char[] { '\\' });
                // The first segment is only trimmed and not sanitized, unlike the segments that
                // follow it.
                destPath = segments[0].Trim() + "<segment separator>";
                for (int index = 1; index < segments.Length; index++)
                {
                    string segment = segments[index];
                    foreach (char invalidChar in invalidChars)
                    {
                        segment = segment.Replace(invalidChar, '_');
                    }
                    segment = segment.Replace('.', '_');
                    destPath = destPath + segment.Trim() + "<segment separator>";
                }
                destPath = destPath.Substring(0, destPath.Length - 1);
                string folderPath = destPath.Trim();
                // basePath keeps the full path before truncation, so the numbered variants are
                // built from the complete name.
                string basePath = folderPath;
                if (folderPath.Length > 220)
                {
                    folderPath = folderPath.Substring(0, 220);
                }
                if (folderCreate)
                {
                    // The candidates are folderPath, then basePath with counter 1, 2 and so on,
                    // each cut to 220 characters before the existence check, until one does not
                    // exist as a directory.
                    int suffix = 1;
                    while (true)
                    {
                        if (folderPath.Length > 220)
                        {
                            folderPath = folderPath.Substring(0, 220);
                        }
                        if (!Directory.Exists(folderPath))
                        {
                            return folderPath.Trim() + "<folder name suffix>";
                        }
                        folderPath = basePath + "<counter prefix>" + suffix++ + "<counter suffix>";
                    }
                }
                result = folderPath.Trim() + "<folder name suffix>";
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError(m_ClassName, "<error message: getFolderName>", ex);
                // A null input, or any other failure, gives null after logging.
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Processes every folder view not filtered out by the system prefix or the
        /// excluded-folders setting. For each one it computes a folder path for accessMailDocument,
        /// optionally creates a matching directory under a shared root, and then runs the same
        /// two-pass collect-then-reopen loop as accessDefaultView. Errors are logged per view so
        /// that one failing folder does not stop the others.
        /// </summary>
        private void accessOtherFolders(string p_AttachmentPath, string p_DestFolderPath, string P_strDestPath)
        {
            ExceptionLogger.LogInformation("<information message: reading other folders>");
            Domino.NotesDocument document = null;
            int parentId = 0;
            string viewFileName = null;
            string currentFolderName = null;
            string rootFolderPath = null;
            try
            {
                if (m_NotesDatabase == null)
                {
                    ExceptionLogger.LogInformation("<information message: database is null>");
                }
                // If Views is not an object array, views is null and the foreach below throws. The
                // outer catch logs this.
                object[] views = m_NotesDatabase.Views as object[];
                if (views == null)
                {
                    ExceptionLogger.LogInformation("<information message: no views>");
                }
                if (m_considerFolderHier)
                {
                    // The root directory is created once, before the loop, and every folder's
                    // directory is placed under it when the hierarchy flag is set.
                    rootFolderPath = Path.Combine(p_DestFolderPath, "<folders root name>");
                    rootFolderPath = getFolderName(rootFolderPath, false);
                    createFolder(rootFolderPath);
                }
                foreach (object viewObject in views)
                {
                    Domino.NotesView view = null;
                    try
                    {
                        view = viewObject as Domino.NotesView;
                        if (view != null)
                        {
                            if (view.IsFolder)
                            {
                                // The setting is read for each view. Contains is a substring test
                                // on the setting's whole text, so a view name that occurs anywhere
                                // within it is excluded.
                                string excludedFolders = ConfigurationManager.AppSettings["<excluded folders setting>"].ToString();
                                if (!view.Name.StartsWith("<system folder prefix>") && !excludedFolders.Contains(view.Name))
                                {
                                    // viewFileName is the sanitized form of the full view name. It
                                    // feeds getViewInfo and the outer error log.
                                    viewFileName = getFileName(view.Name);
                                    string folderPath = null;
                                    // The MessageClassNSF flag chooses between a flat path built
                                    // from the whole name and a path rebuilt from the name's
                                    // hierarchy segments.
                                    if (!MessageClassNSF.maintainFolderHierchies)
                                    {
                                        folderPath = view.Name;
                                        folderPath = RemoveSpecialCharacters(folderPath);
                                        // RemoveSpecialCharacters already keeps backslashes. This
                                        // pass also leaves '\' untouched, so the name's
                                        // backslashes survive as path separators.
                                        foreach (char invalidChar in Path.GetInvalidFileNameChars())
                                        {
                                            if (invalidChar != '\\')
                                            {
                                                folderPath = folderPath.Replace(invalidChar, '_');
                                            }
                                        }
                                        ExceptionLogger.LogInformation("<information message: folder>" + folderPath + "<information message: entry count>" + view.AllEntries.Count);
                                    }
                                    else
                                    {
                                        string viewName = view.Name;
                                        string leafName = RemoveSpecialCharacters(viewName);
                                        string[] separators = new string[] { "<folder separator>" };
                                        // The leaf is taken from the sanitized name, but the
                                        // parent segments below are taken from the raw name and
                                        // sanitized afterwards as one string.
                                        string[] leafParts = leafName.Split(separators, StringSplitOptions.None);
                                        leafName = leafParts[leafParts.Length - 1];
                                        string parentPath = null;
                                        string[] nameParts = viewName.Split(separators, StringSplitOptions.None);
                                        // Joins every segment except the last, each followed by
                                        // the path separator. For a name with segments A, B and C,
                                        // parentPath is A, separator, B, separator, and the leaf
                                        // is C.
                                        for (int index = 0; index <= nameParts.Length - 2; index++)
                                        {
                                            parentPath = parentPath + nameParts[index] + "<path separator>";
                                        }
                                        // A name with no separator leaves parentPath null, so
                                        // parentPath is set to the leaf. The comparison below then
                                        // matches, and folderPath is just the leaf.
                                        if (parentPath == null || parentPath == "")
                                        {
                                            parentPath = RemoveSpecialCharacters(leafName);
                                        }
                                        else
                                        {
                                            parentPath = RemoveSpecialCharacters(parentPath);
                                        }
                                        foreach (char invalidChar in Path.GetInvalidFileNameChars())
                                        {
                                            leafName = leafName.Replace(invalidChar, '_');
                                        }
                                        ExceptionLogger.LogInformation("<information message: folder>" + leafName + "<information message: entry count>" + view.AllEntries.Count);
                                        if (parentPath.CompareTo(leafName) == 0)
                                        {
                                            folderPath = leafName;
                                        }
                                        else
                                        {
                                            // folderPath is the parent chain followed by the leaf,
                                            // then cleaned of invalid characters other than
                                            // backslash.
                                            folderPath = parentPath + leafName;
                                        }
                                        foreach (char invalidChar in Path.GetInvalidFileNameChars())
                                        {
                                            if (invalidChar != '\\')
                                            {
                                                folderPath = folderPath.Replace(invalidChar, '_');
                                            }
                                        }
                                    }
                                    // getViewInfo returns the last backslash segment of the
                                    // sanitized name and a count of hierarchy separators. A count
                                    // of 0 marks a top-level folder.
                                    getViewInfo(viewFileName, out currentFolderName, out parentId);
                                    if (m_considerFolderHier)
                                    {
                                        // A top-level folder's directory is named after
                                        // currentFolderName. A nested folder's directory uses the
                                        // whole sanitized viewFileName, so the directory sits
                                        // directly under the root rather than under its parent's
                                        // directory.
                                        if (parentId == 0)
                                        {
                                            p_DestFolderPath = Path.Combine(rootFolderPath, currentFolderName);
                                            p_DestFolderPath = getFolderName(p_DestFolderPath, false);
                                            createFolder(p_DestFolderPath);
                                        }
                                        else
                                        {
                                            p_DestFolderPath = Path.Combine(rootFolderPath, viewFileName);
                                            p_DestFolderPath = getFolderName(p_DestFolderPath, false);
                                            createFolder(p_DestFolderPath);
                                        }
                                    }
                                    // Same first pass as accessDefaultView: collect NoteIDs while
                                    // releasing each document after the next one is fetched,
                                    // capped at the entry count.
                                    document = view.GetFirstDocument();
                                    if (document != null)
                                    {
                                        int entryCount = 0;
                                        int index = 0;
                                        ArrayList noteIds = null;
                                        if (view.AllEntries.Count > 0)
                                        {
                                            entryCount = view.AllEntries.Count;
                                            noteIds = new ArrayList();
                                            try
                                            {
                                                while (index < entryCount)
                                                {
                                                    if (document != null)
                                                    {
                                                        noteIds.Add(document.NoteID);
                                                    }
                                                    Domino.NotesDocument previousDocument = document;
                                                    document = view.GetNextDocument(document);
                                                    index++;
                                                    Marshal.ReleaseComObject(previousDocument);
                                                    if (document == null)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                ExceptionLogger.LogError(m_ClassName, "<error message: collecting documents of folder>", ex);
                                            }
                                            if (document != null)
                                            {
                                                Marshal.ReleaseComObject(document);
                                            }
                                            document = null;
                                            try
                                            {
                                                // This loop has no per-document catch, so an
                                                // exception on one document abandons the rest of
                                                // this folder. It is logged below, and the outer
                                                // loop continues with the next view.
                                                for (int docIndex = 0; docIndex < noteIds.Count; docIndex++)
                                                {
                                                    document = m_NotesDatabase.GetDocumentByID(noteIds[docIndex].ToString());
                                                    if (document != null)
                                                    {
                                                        // The form value is read with 'as string', so a
                                                        // value that is not a string gives null rather than
                                                        // its text.
                                                        string form = ((object[])document.GetItemValue("<form item name>"))[0] as string;
                                                        if (form == "" || form.ToUpper() == "<mail form 1>" || form.ToUpper() == "<mail form 2>" || form.ToUpper() == "<mail form 3>" || form.ToUpper() == "<mail form 4>" || form.ToUpper() == "<mail form 5>" || form.ToUpper() == "<mail form 6>")
                                                        {
                                                            if (!(view.Name.ToString() == "<excluded view 1>") && !(view.Name.ToString() == "<excluded view 2>"))
                                                            {
                                                                // Unlike accessDefaultView, this call passes the
                                                                // hierarchy leaf name and the computed folderPath as
                                                                // separate arguments.
                                                                accessMailDocument(p_AttachmentPath, document, currentFolderName, p_DestFolderPath, docIndex, folderPath, P_strDestPath);
                                                            }
                                                        }
                                                        if (document != null)
                                                        {
                                                            Marshal.ReleaseComObject(document);
                                                        }
                                                        document = null;
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                ExceptionLogger.LogError(m_ClassName, "<error message: processing documents of folder>", ex);
                                            }
                                        }
                                        // The ID list is dropped after each folder so it does not
                                        // carry over to the next view.
                                        noteIds = null;
                                    }
                                }
                            }
                            // Releases any document left open by an exception in the passes above
                            // before moving to the next view.
                            if (document != null)
                            {
                                Marshal.ReleaseComObject(document);
                            }
                            document = null;
                            if (view != null)
                            {
                                // Releases both the typed view and the loop's element. Any
                                // exception from either release is ignored so that the loop
                                // continues.
                                try
                                {
                                    Marshal.ReleaseComObject(view);
                                    Marshal.ReleaseComObject(viewObject);
                                }
                                catch (Exception)
                                {
                                }
                            }
                            view = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Per-view catch: the error is logged and the next folder view is
                        // processed.
                        ExceptionLogger.LogError(m_ClassName, "<error message: reading folder>", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached for failures outside the per-view handler, such as a null views array.
                // viewFileName names the last folder whose name was computed.
                ExceptionLogger.LogInformation("<information message: failed folder>" + viewFileName);
                ExceptionLogger.LogError(m_ClassName, "<error message: accessOtherFolders>", ex);
            }
        }

        /// <summary>
        /// Splits a sanitized view name into its last backslash segment and a count of hierarchy
        /// separator characters. The outputs start as null and 0 and keep those values if an
        /// exception is caught, for example on a null ViewPath.
        /// </summary>
        private void getViewInfo(string ViewPath, out string currentFoldName, out int parentId)
        {
            currentFoldName = null;
            parentId = 0;
            try
            {
                string[] parts = null;
                string separator = "<hierarchy separator char>";
                if (ViewPath.Contains("<hierarchy separator>"))
                {
                    int depth = 0;
                    // Each character is compared as a one-character string with the separator, so
                    // only a single-character separator is counted. Two occurrences give a
                    // parentId of 2.
                    for (int index = 0; index < ViewPath.Length; index++)
                    {
                        if (separator.Equals(ViewPath[index].ToString()))
                        {
                            depth++;
                        }
                    }
                    parentId = depth;
                    parts = ViewPath.Split(new char[] { '\\' });
                    // Only the text after the last backslash becomes the folder name, and a name
                    // without a backslash is returned whole.
                    currentFoldName = parts[parts.Length - 1];
                }
                else
                {
                    // Without the separator, the whole name is the folder name and parentId stays
                    // 0, which accessOtherFolders treats as a top-level folder.
                    parentId = 0;
                    currentFoldName = ViewPath;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogInformation("<information message: failed view path>" + ViewPath);
                ExceptionLogger.LogError(m_ClassName, "<error message: getViewInfo>", ex);
            }
        }
    }
}
