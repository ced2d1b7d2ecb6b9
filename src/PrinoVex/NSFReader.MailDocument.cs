/*
 * Reads the header fields, body, delivery date and attachments of one mail document through the
 * Domino COM object model, then passes them to exportToEml. Recipient lists are built by joining
 * the entries of list items and trimming trailing semicolons. Attachment paths come from
 * getMailAttachments and, when a formula evaluates to "0", also from exportToDXLString. When
 * Util.IsFullVersion returns false, the shared fields m_folderPath and DemoCount cap how many
 * documents in a row from the same folder are exported. The COM object is released in the finally
 * block whether or not the export succeeded.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using Domino;
using PrinoVex.ArchiveReader;
using PrinoVex.Gadgets;
namespace PrinoVex
{
 public partial class NSFReader : FileTextReader
 {
  /// <summary>
  /// Converts one document and hands it to exportToEml. The method takes ownership of MailDoc: it
  /// releases the COM object at the end, so the caller must not touch that document afterwards.
  /// p_AttachmentPath only steers where attachments and inline images are extracted. The other
  /// arguments are passed straight through to exportToEml.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private void accessMailDocument(string p_AttachmentPath, NotesDocument MailDoc, string FolderName, string p_DestFolderName, int p_Cnt, string p_FolderName, 
    string P_strDestPath)
  {
   // subject is declared outside the try block so the outer catch can log it. Because it starts as
   // "", a failure before the subject is read logs an empty subject instead of failing again.
   string subject = "";
   string noteId = "";
   try
   {
    noteId = MailDoc.NoteID;
    bool isDeleted = false;
    // If IsDeleted cannot be read, the error is logged and isDeleted stays false, so the document
    // is still exported as not deleted.
    try
    {
     isDeleted = MailDoc.IsDeleted;
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(24692), ex);
    }
    readMailAttribute(MailDoc, StringTable.Get(24762));
    string form = readMailAttribute(MailDoc, StringTable.Get(24802));
    string from = readMailAttribute(MailDoc, StringTable.Get(24814));
    string fromOverride = readMailAttribute(MailDoc, StringTable.Get(24826));
    // The override replaces from only when it is non-null, non-empty and different from one fixed
    // StringTable value. Otherwise the first reading is kept.
    if (fromOverride != null && fromOverride != "" && fromOverride != StringTable.Get(24846))
    {
     from = fromOverride;
    }
    // sendTo starts as null on purpose. In C#, null + "a" gives "a", so the first entry gets no
    // leading separator.
    string sendTo = null;
    string firstTo = null;
    string firstOtherTo = null;
    string toEntry = null;
    try
    {
     // The recipient list is chosen in three steps. If the first list item has entries and its
     // first entry is usable, all its entries are joined. Otherwise another item is tried in the
     // same way. If that also fails, readMailAttribute is used. When neither list item has
     // entries, sendTo becomes "".
     if (((object[])MailDoc.GetItemValue(StringTable.Get(24852))).Length > 0)
     {
      firstTo = ((object[])MailDoc.GetItemValue(StringTable.Get(24868)))[0] as string;
      if (firstTo != null && firstTo != StringTable.Get(24884) && firstTo != "")
      {
       int i = 0;
       // The loop bound and each entry come from separate GetItemValue calls, made again on every
       // pass. If a result is not an object[], the cast throws and the catch below logs it,
       // leaving sendTo as built so far.
       while (i < ((object[])MailDoc.GetItemValue(StringTable.Get(24912))).Length)
       {
        toEntry = ((object[])MailDoc.GetItemValue(StringTable.Get(24890)))[i] as string;
        // In this branch only null entries are skipped. Empty entries and the placeholder are
        // appended, unlike the branches below, which filter all three.
        if (toEntry != null)
        {
         sendTo = sendTo + toEntry + StringTable.Get(24906);
        }
        toEntry = null;
        checked
        {
         i++;
        }
       }
       if (sendTo != null && sendTo != "")
       {
        // TrimEnd removes every trailing semicolon, not just one. For example, "a;b;;" becomes
        // "a;b", which also drops the marks left by empty entries at the end.
        sendTo = sendTo.TrimEnd(new char[] { ';' });
       }
      }
      else if (((object[])MailDoc.GetItemValue(StringTable.Get(24928))).Length > 0)
      {
       firstOtherTo = ((object[])MailDoc.GetItemValue(StringTable.Get(24952)))[0] as string;
       if (firstOtherTo != null && firstOtherTo != StringTable.Get(24976) && firstOtherTo != "")
       {
        int i = 0;
        while (i < ((object[])MailDoc.GetItemValue(StringTable.Get(25018))).Length)
        {
         toEntry = ((object[])MailDoc.GetItemValue(StringTable.Get(24982)))[i] as string;
         if (toEntry != null && toEntry != "" && toEntry != StringTable.Get(25006))
         {
          sendTo = sendTo + toEntry + StringTable.Get(25012);
         }
         toEntry = null;
         checked
         {
          i++;
         }
        }
        if (sendTo != null && sendTo != "")
        {
         sendTo = sendTo.TrimEnd(new char[] { ';' });
        }
       }
       else
       {
        // This fallback is reached when the alternate item has entries but its first entry is
        // null, empty or the placeholder. In that case the whole value comes from one attribute
        // read.
        sendTo = readMailAttribute(MailDoc, StringTable.Get(25042));
       }
      }
     }
     else if (((object[])MailDoc.GetItemValue(StringTable.Get(25066))).Length > 0)
     {
      firstOtherTo = ((object[])MailDoc.GetItemValue(StringTable.Get(25090)))[0] as string;
      if (firstOtherTo != null && firstOtherTo != StringTable.Get(25114) && firstOtherTo != "")
      {
       int i = 0;
       while (i < ((object[])MailDoc.GetItemValue(StringTable.Get(25156))).Length)
       {
        toEntry = ((object[])MailDoc.GetItemValue(StringTable.Get(25120)))[i] as string;
        if (toEntry != null && toEntry != "" && toEntry != StringTable.Get(25144))
        {
         sendTo = sendTo + toEntry + StringTable.Get(25150);
        }
        toEntry = null;
        checked
        {
         i++;
        }
       }
       if (sendTo != null && sendTo != "")
       {
        sendTo = sendTo.TrimEnd(new char[] { ';' });
       }
      }
      else
      {
       sendTo = readMailAttribute(MailDoc, StringTable.Get(25180));
      }
     }
     else
     {
      // An empty string means that no list item had entries. sendTo stays null only if an
      // exception occurs before any assignment.
      sendTo = "";
     }
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(25204), ex);
    }
    string copyTo = null;
    string ccEntry = null;
    string firstCc = null;
    string firstOtherCc = null;
    try
    {
     // The carbon-copy list uses the same three-step choice and filtering as sendTo. The
     // unfiltered first branch likewise skips only null entries.
     if (((object[])MailDoc.GetItemValue(StringTable.Get(25268))).Length > 0)
     {
      firstCc = ((object[])MailDoc.GetItemValue(StringTable.Get(25284)))[0] as string;
      if (firstCc != null && firstCc != StringTable.Get(25300) && firstCc != "")
      {
       int i = 0;
       while (i < ((object[])MailDoc.GetItemValue(StringTable.Get(25328))).Length)
       {
        ccEntry = ((object[])MailDoc.GetItemValue(StringTable.Get(25306)))[i] as string;
        if (ccEntry != null)
        {
         copyTo = copyTo + ccEntry + StringTable.Get(25322);
        }
        ccEntry = null;
        checked
        {
         i++;
        }
       }
       if (copyTo != null && copyTo != "")
       {
        copyTo = copyTo.TrimEnd(new char[] { ';' });
       }
      }
      else if (((object[])MailDoc.GetItemValue(StringTable.Get(25344))).Length > 0)
      {
       firstOtherCc = ((object[])MailDoc.GetItemValue(StringTable.Get(25368)))[0] as string;
       if (firstOtherCc != null && firstOtherCc != StringTable.Get(25392) && firstOtherCc != "")
       {
        int i = 0;
        while (i < ((object[])MailDoc.GetItemValue(StringTable.Get(25434))).Length)
        {
         ccEntry = ((object[])MailDoc.GetItemValue(StringTable.Get(25398)))[i] as string;
         if (ccEntry != null && ccEntry != "" && ccEntry != StringTable.Get(25422))
         {
          copyTo = copyTo + ccEntry + StringTable.Get(25428);
         }
         ccEntry = null;
         checked
         {
          i++;
         }
        }
        if (copyTo != null && copyTo != "")
        {
         copyTo = copyTo.TrimEnd(new char[] { ';' });
        }
       }
       else
       {
        copyTo = readMailAttribute(MailDoc, StringTable.Get(25458));
       }
      }
     }
     else if (((object[])MailDoc.GetItemValue(StringTable.Get(25482))).Length > 0)
     {
      firstOtherCc = ((object[])MailDoc.GetItemValue(StringTable.Get(25506)))[0] as string;
      if (firstOtherCc != null && firstOtherCc != StringTable.Get(25530) && firstOtherCc != "")
      {
       int i = 0;
       while (i < ((object[])MailDoc.GetItemValue(StringTable.Get(25572))).Length)
       {
        ccEntry = ((object[])MailDoc.GetItemValue(StringTable.Get(25536)))[i] as string;
        if (ccEntry != null && ccEntry != "" && ccEntry != StringTable.Get(25560))
        {
         copyTo = copyTo + ccEntry + StringTable.Get(25566);
        }
        ccEntry = null;
        checked
        {
         i++;
        }
       }
       if (copyTo != null && copyTo != "")
       {
        copyTo = copyTo.TrimEnd(new char[] { ';' });
       }
      }
      else
      {
       copyTo = readMailAttribute(MailDoc, StringTable.Get(25596));
      }
     }
     else
     {
      copyTo = "";
     }
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(25620), ex);
    }
    string blindCopyTo = null;
    string firstBcc = null;
    string bccEntry = null;
    try
    {
     // The blind-copy list checks only one list item, and its first-entry test has no placeholder
     // check. Every path that does not produce a joined list ends in readMailAttribute, so
     // blindCopyTo is never set to "" directly.
     if (((object[])MailDoc.GetItemValue(StringTable.Get(25692))).Length > 0)
     {
      firstBcc = ((object[])MailDoc.GetItemValue(StringTable.Get(25718)))[0] as string;
      if (firstBcc != null && firstBcc != "")
      {
       int i = 0;
       while (i < ((object[])MailDoc.GetItemValue(StringTable.Get(25782))).Length)
       {
        bccEntry = ((object[])MailDoc.GetItemValue(StringTable.Get(25744)))[i] as string;
        if (bccEntry != null && bccEntry != "" && bccEntry != StringTable.Get(25770))
        {
         blindCopyTo = blindCopyTo + bccEntry + StringTable.Get(25776);
        }
        bccEntry = null;
        checked
        {
         i++;
        }
       }
       // If every entry was filtered out, blindCopyTo is still null here. It then falls back to
       // the single attribute read instead of staying empty.
       if (blindCopyTo != null && blindCopyTo != "")
       {
        blindCopyTo = blindCopyTo.TrimEnd(new char[] { ';' });
       }
       else
       {
        blindCopyTo = readMailAttribute(MailDoc, StringTable.Get(25808));
       }
      }
      else
      {
       blindCopyTo = readMailAttribute(MailDoc, StringTable.Get(25842));
      }
     }
     else
     {
      blindCopyTo = readMailAttribute(MailDoc, StringTable.Get(25868));
     }
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(25904), ex);
    }
    subject = readMailAttribute(MailDoc, StringTable.Get(25978));
    DateTime deliveredDate = DateTime.MinValue;
    try
    {
     // Indexing [0] on an empty item parts throws. The catch then leaves the date at
     // DateTime.MinValue, which acts as the "no date" value.
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(25996)))[0].Equals(DBNull.Value))
     {
      // A non-empty first value is cast to DateTime. If the value is not a DateTime, the cast
      // throws and the catch keeps the date at DateTime.MinValue.
      if (!string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(26026)))[0].ToString()))
      {
       deliveredDate = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(26056)))[0];
      }
      else if (!((object[])MailDoc.GetItemValue(StringTable.Get(26086)))[0].Equals(DBNull.Value) && !string.IsNullOrEmpty(MailDoc.Created.ToString()))
      {
       deliveredDate = (DateTime)MailDoc.Created;
      }
     }
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(26104), ex);
    }
    try
    {
     // This second read runs after the first and overwrites deliveredDate whenever its item has a
     // non-empty first value. That item therefore takes precedence over both the first item and
     // Created. For example, if the first item gives Monday and this one gives Tuesday, Tuesday is
     // exported.
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(26182)))[0].Equals(DBNull.Value) && !string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(26206)))[0].ToString()))
     {
      deliveredDate = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(26230)))[0];
     }
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(26254), ex);
    }
    DateTime unusedDate1 = DateTime.MinValue;
    try
    {
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(26326)))[0].Equals(DBNull.Value) && !string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(26356)))[0].ToString()))
     {
      unusedDate1 = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(26386)))[0];
     }
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(26416), ex);
    }
    DateTime unusedDate2 = DateTime.MinValue;
    try
    {
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(26494)))[0].Equals(DBNull.Value) && !string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(26528)))[0].ToString()))
     {
      unusedDate2 = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(26562)))[0];
     }
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(26596), ex);
    }
    DateTime unusedDate3 = DateTime.MinValue;
    try
    {
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(26678)))[0].Equals(DBNull.Value) && !string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(26714)))[0].ToString()))
     {
      unusedDate3 = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(26750)))[0];
     }
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(26786), ex);
    }
    DateTime unusedDate4 = DateTime.MinValue;
    try
    {
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(26878)))[0].Equals(DBNull.Value) && !string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(26902)))[0].ToString()))
     {
      unusedDate4 = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(26926)))[0];
     }
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(26950), ex);
    }
    DateTime unusedDate5 = DateTime.MinValue;
    try
    {
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(27028)))[0].Equals(DBNull.Value) && !string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(27054)))[0].ToString()))
     {
      unusedDate5 = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(27080)))[0];
     }
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(27106), ex);
    }
    DateTime created = DateTime.MinValue;
    try
    {
     // If Created cannot be read, created stays at DateTime.MinValue.
     created = (DateTime)MailDoc.Created;
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(27180), ex);
    }
    int deliveryPriority = 0;
    string body = "";
    string bodyFormat = "";
    string bodyText = "";
    // A null result clears both body and bodyFormat to "". Any non-null text, even empty, is
    // tagged with the fixed format string from StringTable.
    bodyText = readMailAttribute(MailDoc, StringTable.Get(27260));
    if (bodyText != null)
    {
     bodyFormat = StringTable.Get(27272);
     body = bodyText;
    }
    else
    {
     bodyFormat = "";
     body = "";
    }
    string receivedText = readMailAttribute(MailDoc, StringTable.Get(27292));
    string received = null;
    if (receivedText != "" && receivedText != null)
    {
     // Only the text after the last ';' is used. For example, "x;y;a-b-c" keeps "a-b-c".
     string[] parts = receivedText.Split(new char[] { ';' });
     string lastReceived = parts[checked(parts.Length - 1)];
     // When the last segment contains the marker, it is split on '-' and the next-to-last piece is
     // kept: "a-b-c" gives "b". The segment must contain at least one '-'. Otherwise the index is
     // -1, the access throws, and the outer catch stops this document before export.
     if (lastReceived.Contains(StringTable.Get(27312)))
     {
      parts = lastReceived.Split(new char[] { '-' });
      received = parts[checked(parts.Length - 2)];
     }
     else
     {
      // Without the marker, the piece after the last '+' is kept. A segment with no '+' is kept
      // whole, because Split then returns one piece.
      parts = lastReceived.Split(new char[] { '+' });
      received = parts[checked(parts.Length - 1)];
     }
    }
    else
    {
     // Null or empty text is passed on unchanged, so received may reach exportToEml as null.
     received = receivedText;
    }
    try
    {
     int size = MailDoc.Size;
     string.Concat(size.ToString(), StringTable.Get(27318));
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(27328), ex);
    }
    // The list starts empty, not null, so inline image paths can be appended below even when the
    // item check fails and getMailAttachments is not called.
    ArrayList attachments = new ArrayList();
    if (MailDoc.HasItem(StringTable.Get(27388)))
    {
     attachments = getMailAttachments(MailDoc, FolderName, p_AttachmentPath, subject);
    }
    ArrayList inlineImages = null;
    // The formula result is compared as text against "0". DXL extraction runs only on that result,
    // and its paths are appended after any attachments found through the item check above.
    object[] formulaResult = (object[])m_LotesNotesSession.Evaluate(StringTable.Get(27402), MailDoc);
    if (formulaResult[0].ToString() == "0")
    {
     inlineImages = exportToDXLString(MailDoc, p_AttachmentPath);
     foreach (string imagePath in inlineImages)
     {
      try
      {
       attachments.Add(imagePath);
      }
      catch (Exception ex)
      {
       ExceptionLogger.LogError(StringTable.Get(27436), StringTable.Get(27458) + ex.Message);
       ExceptionLogger.LogError(StringTable.Get(27498), StringTable.Get(27520) + ex.StackTrace);
      }
     }
    }
    else
    {
     // When the formula result is not "0", no DXL extraction happens. Only the folder and subject
     // are logged, and the document is still exported with its other attachments.
     ExceptionLogger.LogInformation(StringTable.Get(27560));
     ExceptionLogger.LogInformation(StringTable.Get(27734) + FolderName + StringTable.Get(27772));
     ExceptionLogger.LogInformation(StringTable.Get(27832) + subject);
     ExceptionLogger.LogInformation(StringTable.Get(27870));
    }
    string s_Priority = null;
    s_Priority = readMailAttribute(MailDoc, StringTable.Get(28044));
    // deliveryPriority starts at 0 and is the value passed in when the priority attribute is absent.
    deliveryPriority = getDeliveryPriority(deliveryPriority, s_Priority);
    readMailAttribute(MailDoc, StringTable.Get(28080));
    readMailAttribute(MailDoc, StringTable.Get(28130));
    DateTime unusedDate6 = DateTime.MinValue;
    try
    {
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(28172)))[0].Equals(DBNull.Value))
     {
      if (!string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(28200)))[0].ToString()))
      {
       unusedDate6 = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(28228)))[0];
      }
     }
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(28256), ex);
    }
    DateTime unusedDate7 = DateTime.MinValue;
    try
    {
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(28336)))[0].Equals(DBNull.Value))
     {
      if (!string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(28364)))[0].ToString()))
      {
       unusedDate7 = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(28392)))[0];
      }
     }
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(28420), ex);
    }
    // Both progress callbacks can fire for one document, first with p_FolderName and then with
    // FolderName. Each fires only when its name is not "" and a callback is set.
    if (p_FolderName != "" && m_ProgressReport != null)
    {
     m_ProgressReport(p_FolderName);
    }
    if (FolderName != "" && m_ProgressReport != null)
    {
     m_ProgressReport(FolderName);
    }
    // Limited mode counts documents per run of the same folder. The first folder seen sets
    // DemoCount to 15. Each export in that folder decrements it, so the 16th consecutive document
    // is skipped. A different folder name resets the count to 15, including a return to an earlier
    // folder. If both folder names are empty or null, nothing is exported.
    if (!Util.IsFullVersion())
    {
     if (p_FolderName != "" && p_FolderName != null)
     {
      if (m_folderPath == null)
      {
       m_folderPath = p_FolderName;
       DemoCount = 15;
      }
      // CompareTo returns 0 only for an ordinal match under the current culture's rules. Folder
      // names that differ only in case are compared with culture-sensitive ordering, not plain
      // equality.
      if (m_folderPath.CompareTo(p_FolderName) == 0)
      {
       if (DemoCount > 0)
       {
        exportToEml(received, deliveredDate, form, from, sendTo, copyTo, blindCopyTo, subject, body, bodyFormat, isDeleted, attachments, p_DestFolderName, p_Cnt, noteId, FolderName, p_FolderName, P_strDestPath);
        DemoCount--;
       }
      }
      else
      {
       m_folderPath = p_FolderName;
       DemoCount = 15;
       if (DemoCount > 0)
       {
        exportToEml(received, deliveredDate, form, from, sendTo, copyTo, blindCopyTo, subject, body, bodyFormat, isDeleted, attachments, p_DestFolderName, p_Cnt, noteId, FolderName, p_FolderName, P_strDestPath);
        DemoCount--;
       }
      }
     }
     // Only when p_FolderName is empty is the quota tracked against FolderName, in the same way,
     // so each document is exported once.
     else if (FolderName != "" && FolderName != null)
     {
      if (m_folderPath == null)
      {
       m_folderPath = FolderName;
       DemoCount = 15;
      }
      if (m_folderPath.CompareTo(FolderName) == 0)
      {
       if (DemoCount > 0)
       {
        exportToEml(received, deliveredDate, form, from, sendTo, copyTo, blindCopyTo, subject, body, bodyFormat, isDeleted, attachments, p_DestFolderName, p_Cnt, noteId, FolderName, p_FolderName, P_strDestPath);
        DemoCount--;
       }
      }
      else
      {
       m_folderPath = FolderName;
       DemoCount = 15;
       if (DemoCount > 0)
       {
        exportToEml(received, deliveredDate, form, from, sendTo, copyTo, blindCopyTo, subject, body, bodyFormat, isDeleted, attachments, p_DestFolderName, p_Cnt, noteId, FolderName, p_FolderName, P_strDestPath);
        DemoCount--;
       }
      }
     }
    }
    else
    {
     // In full mode, every document that reaches this point is exported, with no count kept.
     exportToEml(received, deliveredDate, form, from, sendTo, copyTo, blindCopyTo, subject, body, bodyFormat, isDeleted, attachments, p_DestFolderName, p_Cnt, noteId, FolderName, p_FolderName, P_strDestPath);
    }
   }
   catch (Exception ex)
   {
    // The exception is logged and swallowed, so the caller can go on to the next document. The
    // subject logged is "" if the failure came before it was read.
    ExceptionLogger.LogError(m_ClassName, StringTable.Get(28496), ex);
    ExceptionLogger.LogInformation(StringTable.Get(28536) + FolderName);
    ExceptionLogger.LogInformation(StringTable.Get(28574) + subject);
   }
   finally
   {
    if (MailDoc != null)
    {
     // ReleaseComObject frees this method's runtime wrapper for the document. Setting MailDoc to
     // null below clears only the local parameter, not the caller's reference.
     Marshal.ReleaseComObject(MailDoc);
    }
    MailDoc = null;
   }
  }
 }
}
