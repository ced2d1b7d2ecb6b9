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
  /// Reads one mail document's sender, recipient lists, subject, dates, priority and attachments,
  /// then exports it. Any failure is logged rather than rethrown, and the COM document is always
  /// released before returning.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private void accessMailDocument(string p_AttachmentPath, NotesDocument MailDoc, string FolderName, string p_DestFolderName, int p_Cnt, string p_FolderName, 
    string P_strDestPath)
  {
   string text2 = "";
   string text3 = "";
   try
   {
    text3 = MailDoc.NoteID;
    bool isDeleted = false;
    // If reading IsDeleted fails, the failure is logged and the document is treated as not
    // deleted.
    try
    {
     isDeleted = MailDoc.IsDeleted;
    }
    catch (Exception ex)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(24692), ex);
    }
    readMailAttribute(MailDoc, StringTable.Get(24762));
    string s_From = readMailAttribute(MailDoc, StringTable.Get(24802));
    string str = readMailAttribute(MailDoc, StringTable.Get(24814));
    string text4 = readMailAttribute(MailDoc, StringTable.Get(24826));
    // The second attribute replaces the first only when it is non-empty and differs from the
    // sentinel string.
    if (text4 != null && text4 != "" && text4 != StringTable.Get(24846))
    {
     str = text4;
    }
    string text5 = null;
    string text6 = null;
    string text7 = null;
    string text8 = null;
    try
    {
     // Each recipient list is tried in turn. A list is used only if its first entry is non-null,
     // non-empty and not the sentinel. Its entries are joined with a separator, and trailing ';'
     // characters are trimmed. For example "a;b;" becomes "a;b". TrimEnd removes only ';', so
     // another separator would stay on the end.
     if (((object[])MailDoc.GetItemValue(StringTable.Get(24852))).Length > 0)
     {
      text6 = ((object[])MailDoc.GetItemValue(StringTable.Get(24868)))[0] as string;
      if (text6 != null && text6 != StringTable.Get(24884) && text6 != "")
      {
       int num = 0;
       while (num < ((object[])MailDoc.GetItemValue(StringTable.Get(24912))).Length)
       {
        text8 = ((object[])MailDoc.GetItemValue(StringTable.Get(24890)))[num] as string;
        if (text8 != null)
        {
         text5 = text5 + text8 + StringTable.Get(24906);
        }
        text8 = null;
        // An overflow in checked arithmetic throws. The catch below logs it, and the list keeps
        // whatever was built so far.
        checked
        {
         num++;
        }
       }
       if (text5 != null && text5 != "")
       {
        text5 = text5.TrimEnd(new char[] { ';' });
       }
      }
      else if (((object[])MailDoc.GetItemValue(StringTable.Get(24928))).Length > 0)
      {
       text7 = ((object[])MailDoc.GetItemValue(StringTable.Get(24952)))[0] as string;
       if (text7 != null && text7 != StringTable.Get(24976) && text7 != "")
       {
        int num2 = 0;
        while (num2 < ((object[])MailDoc.GetItemValue(StringTable.Get(25018))).Length)
        {
         text8 = ((object[])MailDoc.GetItemValue(StringTable.Get(24982)))[num2] as string;
         if (text8 != null && text8 != "" && text8 != StringTable.Get(25006))
         {
          text5 = text5 + text8 + StringTable.Get(25012);
         }
         text8 = null;
         checked
         {
          num2++;
         }
        }
        if (text5 != null && text5 != "")
        {
         text5 = text5.TrimEnd(new char[] { ';' });
        }
       }
       else
       {
        text5 = readMailAttribute(MailDoc, StringTable.Get(25042));
       }
      }
     }
     else if (((object[])MailDoc.GetItemValue(StringTable.Get(25066))).Length > 0)
     {
      text7 = ((object[])MailDoc.GetItemValue(StringTable.Get(25090)))[0] as string;
      if (text7 != null && text7 != StringTable.Get(25114) && text7 != "")
      {
       int num3 = 0;
       while (num3 < ((object[])MailDoc.GetItemValue(StringTable.Get(25156))).Length)
       {
        text8 = ((object[])MailDoc.GetItemValue(StringTable.Get(25120)))[num3] as string;
        if (text8 != null && text8 != "" && text8 != StringTable.Get(25144))
        {
         text5 = text5 + text8 + StringTable.Get(25150);
        }
        text8 = null;
        checked
        {
         num3++;
        }
       }
       if (text5 != null && text5 != "")
       {
        text5 = text5.TrimEnd(new char[] { ';' });
       }
      }
      else
      {
       text5 = readMailAttribute(MailDoc, StringTable.Get(25180));
      }
     }
     else
     {
      // No list items at all gives an empty string rather than null.
      text5 = "";
     }
    }
    catch (Exception ex2)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(25204), ex2);
    }
    // text8 is reused here as the accumulator for the second list. The earlier loop always leaves
    // it null, so this list starts empty.
    text8 = null;
    string text9 = null;
    string text10 = null;
    string text11 = null;
    try
    {
     if (((object[])MailDoc.GetItemValue(StringTable.Get(25268))).Length > 0)
     {
      text10 = ((object[])MailDoc.GetItemValue(StringTable.Get(25284)))[0] as string;
      if (text10 != null && text10 != StringTable.Get(25300) && text10 != "")
      {
       int num4 = 0;
       while (num4 < ((object[])MailDoc.GetItemValue(StringTable.Get(25328))).Length)
       {
        text9 = ((object[])MailDoc.GetItemValue(StringTable.Get(25306)))[num4] as string;
        if (text9 != null)
        {
         text8 = text8 + text9 + StringTable.Get(25322);
        }
        text9 = null;
        checked
        {
         num4++;
        }
       }
       if (text8 != null && text8 != "")
       {
        text8 = text8.TrimEnd(new char[] { ';' });
       }
      }
      else if (((object[])MailDoc.GetItemValue(StringTable.Get(25344))).Length > 0)
      {
       text11 = ((object[])MailDoc.GetItemValue(StringTable.Get(25368)))[0] as string;
       if (text11 != null && text11 != StringTable.Get(25392) && text11 != "")
       {
        int num5 = 0;
        while (num5 < ((object[])MailDoc.GetItemValue(StringTable.Get(25434))).Length)
        {
         text9 = ((object[])MailDoc.GetItemValue(StringTable.Get(25398)))[num5] as string;
         if (text9 != null && text9 != "" && text9 != StringTable.Get(25422))
         {
          text8 = text8 + text9 + StringTable.Get(25428);
         }
         text9 = null;
         checked
         {
          num5++;
         }
        }
        if (text8 != null && text8 != "")
        {
         text8 = text8.TrimEnd(new char[] { ';' });
        }
       }
       else
       {
        text8 = readMailAttribute(MailDoc, StringTable.Get(25458));
       }
      }
     }
     else if (((object[])MailDoc.GetItemValue(StringTable.Get(25482))).Length > 0)
     {
      text11 = ((object[])MailDoc.GetItemValue(StringTable.Get(25506)))[0] as string;
      if (text11 != null && text11 != StringTable.Get(25530) && text11 != "")
      {
       int num6 = 0;
       while (num6 < ((object[])MailDoc.GetItemValue(StringTable.Get(25572))).Length)
       {
        text9 = ((object[])MailDoc.GetItemValue(StringTable.Get(25536)))[num6] as string;
        if (text9 != null && text9 != "" && text9 != StringTable.Get(25560))
        {
         text8 = text8 + text9 + StringTable.Get(25566);
        }
        text9 = null;
        checked
        {
         num6++;
        }
       }
       if (text8 != null && text8 != "")
       {
        text8 = text8.TrimEnd(new char[] { ';' });
       }
      }
      else
      {
       text8 = readMailAttribute(MailDoc, StringTable.Get(25596));
      }
     }
     else
     {
      text8 = "";
     }
    }
    catch (Exception ex3)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(25620), ex3);
    }
    // text11 is cleared before it becomes the accumulator for the third list.
    text11 = null;
    string text12 = null;
    string text13 = null;
    try
    {
     if (((object[])MailDoc.GetItemValue(StringTable.Get(25692))).Length > 0)
     {
      text12 = ((object[])MailDoc.GetItemValue(StringTable.Get(25718)))[0] as string;
      if (text12 != null && text12 != "")
      {
       int num7 = 0;
       while (num7 < ((object[])MailDoc.GetItemValue(StringTable.Get(25782))).Length)
       {
        text13 = ((object[])MailDoc.GetItemValue(StringTable.Get(25744)))[num7] as string;
        if (text13 != null && text13 != "" && text13 != StringTable.Get(25770))
        {
         text11 = text11 + text13 + StringTable.Get(25776);
        }
        text13 = null;
        checked
        {
         num7++;
        }
       }
       if (text11 != null && text11 != "")
       {
        text11 = text11.TrimEnd(new char[] { ';' });
       }
       else
       {
        text11 = readMailAttribute(MailDoc, StringTable.Get(25808));
       }
      }
      else
      {
       text11 = readMailAttribute(MailDoc, StringTable.Get(25842));
      }
     }
     else
     {
      text11 = readMailAttribute(MailDoc, StringTable.Get(25868));
     }
    }
    catch (Exception ex4)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(25904), ex4);
    }
    text2 = readMailAttribute(MailDoc, StringTable.Get(25978));
    DateTime min = DateTime.MinValue;
    try
    {
     // Indexing [0] on an empty item array throws. The catch then leaves the date at
     // DateTime.MinValue, which acts as the "no date" value.
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(25996)))[0].Equals(DBNull.Value))
     {
      if (!string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(26026)))[0].ToString()))
      {
       min = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(26056)))[0];
      }
      else if (!((object[])MailDoc.GetItemValue(StringTable.Get(26086)))[0].Equals(DBNull.Value) && !string.IsNullOrEmpty(MailDoc.Created.ToString()))
      {
       // The creation time is used as a fallback only when the first item's text is empty.
       min = (DateTime)MailDoc.Created;
      }
     }
    }
    catch (Exception ex5)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(26104), ex5);
    }
    // This item, when present, overwrites the date chosen above, so it takes precedence.
    try
    {
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(26182)))[0].Equals(DBNull.Value) && !string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(26206)))[0].ToString()))
     {
      min = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(26230)))[0];
     }
    }
    catch (Exception ex6)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(26254), ex6);
    }
    DateTime min2 = DateTime.MinValue;
    try
    {
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(26326)))[0].Equals(DBNull.Value) && !string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(26356)))[0].ToString()))
     {
      min2 = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(26386)))[0];
     }
    }
    catch (Exception ex7)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(26416), ex7);
    }
    DateTime min3 = DateTime.MinValue;
    try
    {
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(26494)))[0].Equals(DBNull.Value) && !string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(26528)))[0].ToString()))
     {
      min3 = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(26562)))[0];
     }
    }
    catch (Exception ex8)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(26596), ex8);
    }
    DateTime min4 = DateTime.MinValue;
    try
    {
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(26678)))[0].Equals(DBNull.Value) && !string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(26714)))[0].ToString()))
     {
      min4 = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(26750)))[0];
     }
    }
    catch (Exception ex9)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(26786), ex9);
    }
    DateTime min5 = DateTime.MinValue;
    try
    {
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(26878)))[0].Equals(DBNull.Value) && !string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(26902)))[0].ToString()))
     {
      min5 = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(26926)))[0];
     }
    }
    catch (Exception ex10)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(26950), ex10);
    }
    DateTime min6 = DateTime.MinValue;
    try
    {
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(27028)))[0].Equals(DBNull.Value) && !string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(27054)))[0].ToString()))
     {
      min6 = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(27080)))[0];
     }
    }
    catch (Exception ex11)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(27106), ex11);
    }
    DateTime min7 = DateTime.MinValue;
    try
    {
     // If Created cannot be read, min7 stays at DateTime.MinValue.
     min7 = (DateTime)MailDoc.Created;
    }
    catch (Exception ex12)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(27180), ex12);
    }
    int num9 = 0;
    string text14 = "";
    string text15 = "";
    string text16 = "";
    text16 = readMailAttribute(MailDoc, StringTable.Get(27260));
    // The fixed label and the value are set only when the attribute exists. A null result leaves
    // both as empty strings.
    if (text16 != null)
    {
     text15 = StringTable.Get(27272);
     text14 = text16;
    }
    else
    {
     text15 = "";
     text14 = "";
    }
    string text17 = readMailAttribute(MailDoc, StringTable.Get(27292));
    string text18 = null;
    if (text17 != "" && text17 != null)
    {
     // Only the part after the last ';' is used. If it contains the marker string, it is split on
     // '-' and the second-to-last piece is kept. Otherwise it is split on '+' and the last piece
     // is kept. For example "x;a-b-c" gives "b" when the marker is present. A value with no '-' in
     // that case makes Length - 2 equal to -1, which throws and is caught by the outer handler.
     string[] array = text17.Split(new char[] { ';' });
     string text19 = array[checked(array.Length - 1)];
     if (text19.Contains(StringTable.Get(27312)))
     {
      array = text19.Split(new char[] { '-' });
      text18 = array[checked(array.Length - 2)];
     }
     else
     {
      array = text19.Split(new char[] { '+' });
      text18 = array[checked(array.Length - 1)];
     }
    }
    else
    {
     // An empty or null value is passed through unchanged.
     text18 = text17;
    }
    try
    {
     int size = MailDoc.Size;
     // The size text is built but not stored. Only a failure reading Size has an effect, and that
     // effect is a log entry.
     string.Concat(size.ToString(), StringTable.Get(27318));
    }
    catch (Exception ex13)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(27328), ex13);
    }
    ArrayList arrayList = new ArrayList();
    // Attachments are collected only when the document has the attachment item. Otherwise the list
    // starts empty.
    if (MailDoc.HasItem(StringTable.Get(27388)))
    {
     arrayList = getMailAttachments(MailDoc, FolderName, p_AttachmentPath, text2);
    }
    ArrayList arrayList2 = null;
    object obj = 0;
    // The formula result is compared as text against obj.ToString(), which is "0". DXL extraction
    // runs only on that result, and its paths are appended after any attachments found through the
    // item check above.
    object[] array2 = (object[])((NotesSession)m_LotesNotesSession).Evaluate(StringTable.Get(27402), MailDoc);
    if (array2[0].ToString() == obj.ToString())
    {
     arrayList2 = exportToDXLString(MailDoc, p_AttachmentPath);
     foreach (string current in arrayList2)
     {
      try
      {
       arrayList.Add(current);
      }
      catch (Exception ex14)
      {
       ExceptionLogger.LogError(StringTable.Get(27436), StringTable.Get(27458) + ex14.Message);
       ExceptionLogger.LogError(StringTable.Get(27498), StringTable.Get(27520) + ex14.StackTrace);
      }
     }
    }
    else
    {
     // Any other formula result only writes log lines naming the folder and the subject, and no
     // DXL attachments are added.
     ExceptionLogger.LogInformation(StringTable.Get(27560));
     ExceptionLogger.LogInformation(StringTable.Get(27734) + FolderName + StringTable.Get(27772));
     ExceptionLogger.LogInformation(StringTable.Get(27832) + text2);
     ExceptionLogger.LogInformation(StringTable.Get(27870));
    }
    string s_Priority = null;
    s_Priority = readMailAttribute(MailDoc, StringTable.Get(28044));
    // num9 starts at 0 and is the value passed in when the priority attribute is absent.
    num9 = getDeliveryPriority(num9, s_Priority);
    readMailAttribute(MailDoc, StringTable.Get(28080));
    readMailAttribute(MailDoc, StringTable.Get(28130));
    DateTime min8 = DateTime.MinValue;
    try
    {
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(28172)))[0].Equals(DBNull.Value))
     {
      if (!string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(28200)))[0].ToString()))
      {
       min8 = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(28228)))[0];
      }
     }
    }
    catch (Exception ex15)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(28256), ex15);
    }
    DateTime min9 = DateTime.MinValue;
    try
    {
     if (!((object[])MailDoc.GetItemValue(StringTable.Get(28336)))[0].Equals(DBNull.Value))
     {
      if (!string.IsNullOrEmpty(((object[])MailDoc.GetItemValue(StringTable.Get(28364)))[0].ToString()))
      {
       min9 = (DateTime)((object[])MailDoc.GetItemValue(StringTable.Get(28392)))[0];
      }
     }
    }
    catch (Exception ex16)
    {
     ExceptionLogger.LogError(m_ClassName, StringTable.Get(28420), ex16);
    }
    // Progress is reported for both names when each is non-empty, so one document can raise two
    // reports.
    if (p_FolderName != "" && m_ProgressReport != null)
    {
     m_ProgressReport(p_FolderName);
    }
    if (FolderName != "" && m_ProgressReport != null)
    {
     m_ProgressReport(FolderName);
    }
    // In unlicensed mode a per-folder quota applies. m_folderPath names the folder being counted
    // and DemoCount holds the exports it has left. Any change of folder name resets the quota to
    // 15, so going back to an earlier folder starts a fresh count of 15.
    if (!Util.IsFullVersion())
    {
     if (p_FolderName != "" && p_FolderName != null)
     {
      if (m_folderPath == null)
      {
       m_folderPath = p_FolderName;
       DemoCount = 15;
      }
      // While the name matches the tracked folder, documents are exported until DemoCount reaches
      // 0. After that they are read but not written.
      if (m_folderPath.CompareTo(p_FolderName) == 0)
      {
       if (DemoCount > 0)
       {
        exportToEml(text18, min, s_From, str, text5, text8, text11, text2, text14, text15, isDeleted, arrayList, p_DestFolderName, p_Cnt, text3, FolderName, p_FolderName, P_strDestPath);
        DemoCount--;
       }
      }
      else
      {
       // A different folder name takes over the tracking and restarts the quota before this
       // document is counted. That is why the DemoCount > 0 test below always passes here.
       m_folderPath = p_FolderName;
       DemoCount = 15;
       if (DemoCount > 0)
       {
        exportToEml(text18, min, s_From, str, text5, text8, text11, text2, text14, text15, isDeleted, arrayList, p_DestFolderName, p_Cnt, text3, FolderName, p_FolderName, P_strDestPath);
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
        exportToEml(text18, min, s_From, str, text5, text8, text11, text2, text14, text15, isDeleted, arrayList, p_DestFolderName, p_Cnt, text3, FolderName, p_FolderName, P_strDestPath);
        DemoCount--;
       }
      }
      else
      {
       m_folderPath = FolderName;
       DemoCount = 15;
       if (DemoCount > 0)
       {
        exportToEml(text18, min, s_From, str, text5, text8, text11, text2, text14, text15, isDeleted, arrayList, p_DestFolderName, p_Cnt, text3, FolderName, p_FolderName, P_strDestPath);
        DemoCount--;
       }
      }
     }
    }
    else
    {
     // Licensed mode exports every document with no quota.
     exportToEml(text18, min, s_From, str, text5, text8, text11, text2, text14, text15, isDeleted, arrayList, p_DestFolderName, p_Cnt, text3, FolderName, p_FolderName, P_strDestPath);
    }
   }
   catch (Exception ex17)
   {
    ExceptionLogger.LogError(m_ClassName, StringTable.Get(28496), ex17);
    ExceptionLogger.LogInformation(StringTable.Get(28536) + FolderName);
    ExceptionLogger.LogInformation(StringTable.Get(28574) + text2);
   }
   finally
   {
    // The COM reference is released on every path, including after a logged exception. Callers
    // must not use MailDoc after this method returns.
    if (MailDoc != null)
    {
     Marshal.ReleaseComObject(MailDoc);
    }
    MailDoc = null;
   }
  }
 }
}
