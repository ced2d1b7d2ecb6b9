/*
 * Turns a Notes calendar, to-do or journal document into an eml export through exportToEml. For
 * calendar and to-do entries, the subject, body and sender come from readMailAttribute. Three
 * address strings are built by joining the values of multi-value items, with fallbacks when the
 * first item is empty or unusable. A start date is then chosen and attachments are collected
 * through getMailAttachments. Each address block has its own try/catch, so a failure there is
 * logged and the export still runs; an exception anywhere else is logged by the outer catch and
 * nothing is exported. Journal entries take a shorter path: subject, body, creation date and
 * attachments only.
 */
using Domino;
using LotusConverter.LicESA;
using log4net;
using System;
using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

// custom name space
namespace PrinoVex
{
    /// <summary>
    /// Get message from nsf file
    /// </summary>
    public partial class NSFReader : FileTextReader
    {
        #region Microsoft Replica Functions

        /// <summary>
        /// Builds and exports one calendar or to-do entry. Address strings that fail to read stay
        /// partial or null and are still passed on, while failures outside those blocks end the
        /// method without an export. NoInlining keeps the method as its own stack frame, so it
        /// never folds into a caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void accessCalendarAndToDoDocument(string p_AttachmentPath, NotesDocument notesDoc, string f_strFolderName, string p_DestFolderPath, int iIndex)
        {
            string Key = "";
            try
            {
                // Key holds the NoteID and is passed to exportToEml as the entry's key. Because it
                // is set before any item is read, it is already filled when exportToEml is
                // reached.
                Key = notesDoc.NoteID;
                // The deletion flag is forwarded unchanged to exportToEml.
                bool bIsdeleted = notesDoc.IsDeleted;
                bool bisValid = notesDoc.IsValid;
                var ItemPosition = notesDoc.Key;

                // get noteid of notesDoc object
                string id = notesDoc.NoteID;
                string body = readMailAttribute(notesDoc, CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40588));
                // The body format is a fixed looked-up string and is not read from the document.
                string bodyFormat = CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40600);
                string subject = readMailAttribute(notesDoc, CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40624));
                string from = readMailAttribute(notesDoc, CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40642));
                // recipients starts as null, and C# string += treats null as empty, so the first
                // append yields just the value plus its separator. If nothing is appended,
                // recipients stays null and is passed to exportToEml as null.
                string recipients = null;

                string firstTo = null;
                string firstOtherTo = null;
                string p_strCc = null;
                string temp = null;

                try
                {


                    // Order of choice: if the first item has values and its first value is usable,
                    // all its values are joined. Otherwise a second item is joined the same way.
                    // If that item's first value is also unusable, readMailAttribute supplies the
                    // string. When neither item has any value, recipients becomes "".
                    if (((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40654))).Length > 0)
                    {
                        firstTo = ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40670)))[0] as String;
                        // The first value counts as usable only when it is non-null, non-empty and
                        // not equal to a fixed looked-up value. Otherwise the second item is
                        // tried.
                        if (firstTo != null && firstTo != CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40686) && firstTo != "")
                        {
                            // The loop bound and each element re-read the item through
                            // GetItemValue on every pass. This primary loop skips only null
                            // entries, so empty strings and the fixed value are appended too.
                            for (int i = 0; i < ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40714))).Length; i++)
                            {
                                temp = ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40692)))[i] as String;
                                if (temp != null)
                                {
                                    recipients += temp + CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40708);
                                }
                                temp = null;
                            }
                            // TrimEnd(';') strips every trailing ';', not just one. For example,
                            // "a;b;;" becomes "a;b", and a last value ending in ';' loses it as
                            // well.
                            if (recipients != null && recipients != "")
                                recipients = recipients.TrimEnd(';');
                        }
                        else if (((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40730))).Length > 0)
                        {
                            // Reached only when the first item has values but its first one is
                            // unusable. The second item is then read the same way.
                            firstOtherTo = ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40754)))[0] as String;
                            if (firstOtherTo != null && firstOtherTo != CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40778) && firstOtherTo != "")
                            {
                                for (int i = 0; i < ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40820))).Length; i++)
                                {
                                    temp = ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40784)))[i] as String;
                                    // Unlike the primary loop, this loop skips null entries, empty
                                    // strings and the fixed value.
                                    if (temp != null && temp != "" && temp != CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40808))
                                    {
                                        recipients += temp + CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40814);
                                    }
                                    temp = null;
                                }
                                if (recipients != null && recipients != "")
                                    recipients = recipients.TrimEnd(';');
                            }
                            else
                                recipients = readMailAttribute(notesDoc, CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40844));
                        }
                    }
                    else if (((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40868))).Length > 0)
                    {
                        // Same handling of the second item as above, used when the first item
                        // holds no values at all.
                        firstOtherTo = ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40892)))[0] as String;
                        if (firstOtherTo != null && firstOtherTo != CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40916) && firstOtherTo != "")
                        {
                            for (int i = 0; i < ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40958))).Length; i++)
                            {
                                temp = ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40922)))[i] as String;
                                if (temp != null && temp != "" && temp != CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40946))
                                {
                                    recipients += temp + CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40952);
                                }
                                temp = null;
                            }
                            if (recipients != null && recipients != "")
                                recipients = recipients.TrimEnd(';');
                        }
                        else
                            recipients = readMailAttribute(notesDoc, CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40982));
                    }
                    else
                        recipients = "";
                }
                catch (Exception ex)
                {
                    // The error is logged, and recipients keeps whatever was appended before the
                    // failure, possibly null. Processing then continues with the copy list.
                    ExceptionLogger.LogError(m_ClassName, CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41006), ex);
                }

                // copyTo follows the same null-until-appended rule as recipients.
                string copyTo = null;
                string firstCc = null;

                try
                {
                    string firstOtherCc = null;
                    // This block fills copyTo with the same primary, secondary, readAttribute
                    // fallback as the recipients block. firstCc and firstOtherCc hold only the
                    // first value of their items and are not passed on.
                    if (((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41038))).Length > 0)
                    {
                        firstCc = ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41054)))[0] as String;
                        if (firstCc != null && firstCc != CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41070) && firstCc != "")
                        {
                            for (int i = 0; i < ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41098))).Length; i++)
                            {
                                temp = ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41076)))[i] as String;
                                if (temp != null)
                                {
                                    copyTo += temp + CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41092);
                                }
                                temp = null;
                            }
                            if (copyTo != null && copyTo != "")
                                copyTo = copyTo.TrimEnd(';');
                        }
                        else if (((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41114))).Length > 0)
                        {
                            firstOtherCc = ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41138)))[0] as String;
                            if (firstOtherCc != null && firstOtherCc != CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41162) && firstOtherCc != "")
                            {
                                for (int i = 0; i < ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41204))).Length; i++)
                                {
                                    temp = ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41168)))[i] as String;
                                    if (temp != null && temp != "" && temp != CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41192))
                                    {
                                        copyTo += temp + CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41198);
                                    }
                                    temp = null;
                                }
                                if (copyTo != null && copyTo != "")
                                    copyTo = copyTo.TrimEnd(';');
                            }
                            else
                                copyTo = readMailAttribute(notesDoc, CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41228));
                        }
                    }
                    else if (((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41252))).Length > 0)
                    {
                        firstOtherCc = ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41276)))[0] as String;
                        if (firstOtherCc != null && firstOtherCc != CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41300) && firstOtherCc != "")
                        {
                            for (int i = 0; i < ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41342))).Length; i++)
                            {
                                temp = ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41306)))[i] as String;
                                if (temp != null && temp != "" && temp != CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41330))
                                {
                                    copyTo += temp + CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41336);
                                }
                                temp = null;
                            }
                            if (copyTo != null && copyTo != "")
                                copyTo = copyTo.TrimEnd(';');
                        }
                        else
                            copyTo = readMailAttribute(notesDoc, CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41366));
                    }
                    else
                        copyTo = "";
                }
                catch (Exception ex)
                {
                    // As with recipients, a failure here is logged and copyTo keeps its partial
                    // value, so the entry is still exported.
                    ExceptionLogger.LogError(m_ClassName, CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41390), ex);
                }

                string hideattendees = null;
                string firstAttendee = null;

                try
                {
                    // hideattendees draws on a single item with no second item to try. An unusable
                    // first value falls straight back to readMailAttribute.
                    if (((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41422))).Length > 0)
                    {
                        firstAttendee = ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41448)))[0] as String;
                        // Here the first value is checked only for null and empty, not against the
                        // fixed value, although the loop below still skips entries equal to it.
                        if (firstAttendee != null && firstAttendee != "")
                        {
                            for (int i = 0; i < ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41512))).Length; i++)
                            {
                                temp = ((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41474)))[i] as String;
                                if (temp != null && temp != "" && temp != CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41500))
                                {
                                    hideattendees += temp + CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41506);
                                }
                                temp = null;
                            }
                            // Unlike the other two blocks, an empty join yields "" rather than
                            // null. hideattendees is therefore null only when an exception stops
                            // this block first.
                            if (hideattendees != null && hideattendees != "")
                                hideattendees = hideattendees.TrimEnd(';');
                            else
                                hideattendees = "";
                        }
                        else
                            hideattendees = readMailAttribute(notesDoc, CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41538));
                    }
                    else
                        hideattendees = "";
                }
                catch (Exception ex)
                {
                    // Logged and skipped; hideattendees keeps its value at the point of failure.
                    ExceptionLogger.LogError(m_ClassName, CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41564), ex);
                }
                DateTime senddate = DateTime.MinValue;
                // senddate is taken from the first value only when that value is not DBNull and
                // its string form is non-empty. Indexing [0] on an empty array, or casting a value
                // that is not a boxed DateTime, throws into the outer catch, and then nothing is
                // exported.
                if (!((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41596)))[0].Equals(DBNull.Value))
                {
                    if (!string.IsNullOrEmpty(((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41626)))[0].ToString()))
                    {
                        senddate = (DateTime)((Object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41656)))[0];
                    }
                    else
                        senddate = DateTime.MinValue;
                }

                DateTime sd = System.DateTime.MinValue;
                // sd becomes the date passed to exportToEml. It uses the first item's first value
                // when that value is present and non-empty. If that value is empty, it falls back
                // to the document's creation time, provided a further item's first value is not
                // DBNull. In every other case it stays DateTime.MinValue.
                if (!((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41686)))[0].Equals(DBNull.Value))
                {
                    if (!string.IsNullOrEmpty(((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41716)))[0].ToString()))
                    {
                        sd = (DateTime)((Object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41746)))[0];
                    }
                    else if (!((object[])notesDoc.GetItemValue(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41776)))[0].Equals(DBNull.Value))
                    {
                        // The creation time is used only when its string form is non-empty, and it
                        // must cast directly to DateTime.
                        if (!string.IsNullOrEmpty(notesDoc.Created.ToString()))
                        {
                            sd = (DateTime)notesDoc.Created;
                        }
                        else
                            sd = System.DateTime.MinValue;
                    }
                }

                // arraylist contains attachments list
                System.Collections.ArrayList ArrayAttachments = null;

                // set attachments list if document has a mail-attachment attribute
                if (notesDoc.HasItem(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41794)))
                    ArrayAttachments = this.getMailAttachments(notesDoc, f_strFolderName, p_AttachmentPath, subject);

                // make eml
                exportToEml("", sd, "", from, recipients, copyTo, hideattendees, subject, body, bodyFormat, bIsdeleted, ArrayAttachments, p_DestFolderPath, iIndex, Key, CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41808), CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41818), CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41828));
            }
            catch (Exception ex)
            {
                // Reached when reading dates, attachments or the export itself fails. The error is
                // logged and the method returns normally without an eml for this document.
                ExceptionLogger.LogError(m_ClassName, CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41838), ex);
            }
        }

        /// <summary>
        /// Exports one journal entry, read as a calendar entry is, with its attachments when it
        /// has them, into the journal's folder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void accessJournalDocument(string p_AttachmentPath, NotesDocument notesDoc, string f_strFolderName, string p_DestFolderPath, int iIndex)
        {
            // Any failure in reading or exporting is logged in the catch below, and the method
            // returns without an export.
            try
            {
                // Subject and body are read through the same looked-up names as in the calendar
                // reader.
                string subject = readMailAttribute(notesDoc, CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40624));
                string body = readMailAttribute(notesDoc, CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(40588));
                // The attachment list stays null unless the same item checked by the calendar
                // reader is present.
                System.Collections.ArrayList ArrayAttachments = null;
                if (notesDoc.HasItem(CmD6QmcsgiPn76lhP6.LSH1IvEDia2sKbWgPr.ySdEOnZ47(41794)))
                    ArrayAttachments = this.getMailAttachments(notesDoc, f_strFolderName, p_AttachmentPath, subject);

                // The creation time must cast to DateTime and serves as the date. Sender, the
                // three address strings and the body format are passed as "". The NoteID is the
                // key, and the folder name is given twice, followed by
                // MessageClassNSF.DestinationPath, where the calendar reader passes three fixed
                // looked-up strings instead.
                exportToEml("", (DateTime)notesDoc.Created, "", "", "", "", "", subject, body, "", notesDoc.IsDeleted, ArrayAttachments, p_DestFolderPath, iIndex, notesDoc.NoteID, f_strFolderName, f_strFolderName, MessageClassNSF.DestinationPath);
            }
            catch (Exception ex)
            {
                // Logs under the literal method name rather than a looked-up string.
                ExceptionLogger.LogError(m_ClassName, "accessJournalDocument", ex);
            }
        }
        #endregion

    }
}
