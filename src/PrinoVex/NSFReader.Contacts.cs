/*
 * Builds one text body from a Notes contact document and passes it, with a date and optional
 * attachments, to `exportToEml`. Each `EncodedStrings` key names an item or literal.
 * `accessContactDocument` reads items in a fixed sequence through the small `Read*` helpers. It
 * gathers 106 values in a set order and joins them with per-position separators in
 * `JoinWithSeparators`. Any failure while reading or exporting is logged and the COM document is
 * released.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Domino;

namespace PrinoVex
{
    public partial class NSFReader : FileTextReader
    {
        /// <summary>
        /// Separator keys are spaced six apart: the separator before value i (i ≥ 1) uses 21310 +
        /// (i − 1) × 6.
        /// </summary>
        private const int FirstSeparatorKey = 21310;
        private const int SeparatorKeyStep = 6;

        /// <summary>
        /// A permutation of 0–26 that reorders the 27 detail fields before joining. For example,
        /// index 3 is emitted after index 10, and 14–16 come after 20.
        /// </summary>
        private static readonly int[] DetailFieldOrder =
        {
            0, 1, 2, 4, 5, 6, 7, 8, 9, 10, 3, 11, 12, 13, 17, 18, 19, 20, 14, 15, 16, 21, 22, 23, 24, 25, 26
        };

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void accessContactDocument(string p_AttachmentPath, NotesDocument contactsDoc, string f_strFolderName, string p_DestFolderPath, int iIndex)
        {
            // Stays empty unless every read succeeds.
            string contactBody = "";
            // An exception from any read or cast ends processing of this contact; it is handled in
            // the catch below.
            try
            {
                string noteID = contactsDoc.NoteID;
                bool isDeleted = contactsDoc.IsDeleted;
                object isValid = contactsDoc.IsValid;
                object documentKey = contactsDoc.Key;
                object noteIdCheck = contactsDoc.NoteID;
                string contactTitle = ReadFirstItemText(contactsDoc, 17092);
                string contactAttribute = readMailAttribute(contactsDoc, EncodedStrings.Get(17112));
                string[] firstFields = ReadFirstItemTexts(contactsDoc, 17124, 17136, 17162, 17204, 17264);
                DateTime firstDate = ReadContactDate(contactsDoc, 17298, 17324, 17350);
                string[] secondFields = ReadFirstItemTexts(contactsDoc, 17376, 17410);
                DateTime secondDate = ReadContactDate(contactsDoc, 17432, 17452, 17472);
                string[] thirdFields = ReadFirstItemTexts(contactsDoc, 17492, 17512, 17534, 17568);
                string listField = ReadContactList(contactsDoc);
                string listFollower = ReadFirstItemText(contactsDoc, 17724);
                ReadUnusedItems(contactsDoc, 17758);
                string[] mainFields = ReadFirstItemTexts(contactsDoc,
                    17786, 17812, 17832, 17844, 17862, 17888, 17906, 17930, 17962, 17986,
                    18018, 18046, 18072, 18098, 18128, 18160, 18186, 18210, 18234, 18258,
                    18282, 18320, 18356, 18392, 18428, 18464, 18500, 18536, 18572, 18608,
                    18638, 18660, 18682, 18704, 18726, 18748, 18774, 18806, 18838, 18864,
                    18894, 18918, 18958, 18990, 19018, 19054, 19082, 19104, 19130, 19154);
                ReadUnusedItems(contactsDoc, 19172);
                string[] detailFields = ReadFirstItemTexts(contactsDoc,
                    19192, 19210, 19228, 19250, 19270, 19282, 19312, 19338, 19378, 19412,
                    19448, 19468, 19488, 19500, 19526, 19550, 19574, 19598, 19622, 19646,
                    19664, 19694, 19728, 19762, 19768, 19792, 19822);
                ReadUnusedItems(contactsDoc, 19866);
                string noteField = ReadFirstItemText(contactsDoc, 19882);
                ReadUnusedItems(contactsDoc, 19920);
                ReadSecondItemIfMultiple(contactsDoc, 19940, 19978);
                string[] extraFields = ReadFirstItemTexts(contactsDoc, 20016, 20042, 20084, 20106, 20128, 20156, 20180, 20220, 20240);
                ReadUnusedItems(contactsDoc, 20262, 20282, 20302, 20322, 20342, 20362, 20384, 20404, 20424, 20444);
                string extraField = ReadFirstItemText(contactsDoc, 20466);
                ReadSecondItemIfMultiple(contactsDoc, 20492, 20518);
                string lastExtraField = ReadFirstItemText(contactsDoc, 20544);
                ReadUnusedItems(contactsDoc,
                    20576, 20606, 20636, 20666, 20680, 20700, 20732, 20772, 20798, 20810,
                    20832, 20862, 20888, 20908, 20938, 20960, 20976, 20990, 21020, 21036,
                    21050, 21062, 21090, 21138, 21156, 21168, 21194);
                string attachment = getAttachment(contactsDoc, null, p_AttachmentPath);
                ReadUnusedItems(contactsDoc, 21204, 21228, 21252);
                string closingField = ReadFirstItemText(contactsDoc, 21276);

                List<object> values = new List<object>();
                values.AddRange(firstFields);
                values.Add(firstDate);
                values.AddRange(secondFields);
                values.Add(secondDate);
                values.AddRange(thirdFields);
                values.Add(listField);
                values.Add(listFollower);
                values.AddRange(mainFields);
                // Because the order contains each of 0–26 once, all 27 detail fields are added
                // exactly once.
                foreach (int index in DetailFieldOrder)
                {
                    values.Add(detailFields[index]);
                }
                values.Add(noteField);
                values.AddRange(extraFields);
                values.Add(extraField);
                values.Add(lastExtraField);
                values.Add(attachment);
                values.Add(closingField);
                // Values total 5+1+2+1+4+1+1+50+27+1+9+1+1+1+1 = 106, so 105 separators are used,
                // keyed 21310 through 21934.
                contactBody = JoinWithSeparators(values);

                DateTime dateTime = DateTime.MinValue;
                // The export date stays `MinValue` unless item 21940 has a value. It then comes
                // from item 22000 when item 21970 is non-empty, or else from the document's
                // creation time when item 22030 has a value.
                if (!ReadFirstItem(contactsDoc, 21940).Equals(DBNull.Value))
                {
                    if (!string.IsNullOrEmpty(ReadFirstItem(contactsDoc, 21970).ToString()))
                    {
                        // A direct unboxing cast, so the stored value must already be a
                        // `DateTime`.
                        dateTime = (DateTime)ReadFirstItem(contactsDoc, 22000);
                    }
                    else if (!ReadFirstItem(contactsDoc, 22030).Equals(DBNull.Value))
                    {
                        if (!string.IsNullOrEmpty(contactsDoc.Created.ToString()))
                        {
                            dateTime = (DateTime)contactsDoc.Created;
                        }
                        else
                        {
                            dateTime = DateTime.MinValue;
                        }
                    }
                }
                ArrayList mailAttachments = null;
                // Attachments are gathered only when the document carries item 22048; otherwise
                // null is passed on.
                if (contactsDoc.HasItem(EncodedStrings.Get(22048)))
                {
                    mailAttachments = getMailAttachments(contactsDoc, f_strFolderName, p_AttachmentPath, contactTitle);
                }
                exportToEml("", dateTime, "", contactAttribute, "", "", "", contactTitle, contactBody, "", isDeleted, mailAttachments, p_DestFolderPath, iIndex, noteID, EncodedStrings.Get(22062), EncodedStrings.Get(22072), EncodedStrings.Get(22082));
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the method returns normally after a
                // failed contact.
                ExceptionLogger.LogError(EncodedStrings.Get(22092), EncodedStrings.Get(22114), ex);
            }
            finally
            {
                if (contactsDoc != null)
                {
                    // Releases the runtime wrapper's reference to the COM object. The caller must
                    // not use the same `NotesDocument` reference after this call.
                    Marshal.ReleaseComObject(contactsDoc);
                }
                contactsDoc = null;
            }
        }

        private static object[] ReadItemValues(NotesDocument document, int itemKey)
        {
            // The cast requires `GetItemValue` to return an `object[]`; any other result throws
            // `InvalidCastException`.
            return (object[])document.GetItemValue(EncodedStrings.Get(itemKey));
        }

        private static object ReadFirstItem(NotesDocument document, int itemKey)
        {
            // Throws `IndexOutOfRangeException` when the item yields an empty array.
            return ReadItemValues(document, itemKey)[0];
        }

        private static string ReadFirstItemText(NotesDocument document, int itemKey)
        {
            // Non-string values such as numbers or dates become null rather than throwing.
            return ReadFirstItem(document, itemKey) as string;
        }

        private static string[] ReadFirstItemTexts(NotesDocument document, params int[] itemKeys)
        {
            string[] texts = new string[itemKeys.Length];
            for (int i = 0; i < itemKeys.Length; i++)
            {
                texts[i] = ReadFirstItemText(document, itemKeys[i]);
            }
            return texts;
        }

        /// <summary>
        /// Each value is fetched and discarded. The reads still throw on an item yielding an empty
        /// array, which aborts the contact.
        /// </summary>
        private static void ReadUnusedItems(NotesDocument document, params int[] itemKeys)
        {
            foreach (int itemKey in itemKeys)
            {
                object value = ReadFirstItem(document, itemKey);
            }
        }

        private static void ReadSecondItemIfMultiple(NotesDocument document, int countKey, int valueKey)
        {
            // The value item is indexed at 1 only when the count item holds at least two values.
            if (ReadItemValues(document, countKey).Length > 1)
            {
                object second = ReadItemValues(document, valueKey)[1];
            }
        }

        private static DateTime ReadContactDate(NotesDocument document, int presenceKey, int textKey, int valueKey)
        {
            DateTime date = DateTime.MinValue;
            // Returns `MinValue` when the presence item is `DBNull` or the text item is empty.
            // Otherwise it converts the value item with `Convert.ToDateTime`. A null first value
            // in the presence or text item throws.
            if (!ReadFirstItem(document, presenceKey).Equals(DBNull.Value))
            {
                if (!string.IsNullOrEmpty(ReadFirstItem(document, textKey).ToString()))
                {
                    date = System.Convert.ToDateTime(ReadFirstItem(document, valueKey));
                }
                else
                {
                    date = DateTime.MinValue;
                }
            }
            return date;
        }

        private static string ReadContactList(NotesDocument document)
        {
            // Returns "" when the first item is null or the second item's text is empty. When the
            // header is null, it returns item 17700's text instead of building a list.
            if (ReadFirstItem(document, 17574) == null)
            {
                return "";
            }
            if (ReadFirstItem(document, 17598).ToString().Length <= 0)
            {
                return "";
            }
            string listHeader = ReadFirstItemText(document, 17622);
            if (listHeader == null)
            {
                return ReadFirstItemText(document, 17700);
            }
            string list = null;
            // The loop bound comes from item 17676, but the entries come from item 17646, which
            // must hold at least as many values.
            for (int i = 0; i < ReadItemValues(document, 17676).Length; i++)
            {
                string entry = ReadItemValues(document, 17646)[i] as string;
                if (entry != null && entry != "")
                {
                    // With entries "a", "", "b" this gives "a"+sep+"b"+sep; empty or non-string
                    // entries are skipped.
                    list = list + entry + EncodedStrings.Get(17670);
                }
            }
            if (list != null && list != "")
            {
                // Drops the final character of the joined text.
                return list.Remove(list.Length - 1);
            }
            return "";
        }

        private static string JoinWithSeparators(List<object> values)
        {
            List<object> parts = new List<object>();
            for (int i = 0; i < values.Count; i++)
            {
                if (i > 0)
                {
                    // For i = 1 the key is 21310, and for i = 2 it is 21316.
                    parts.Add(EncodedStrings.Get(FirstSeparatorKey + (i - 1) * SeparatorKeyStep));
                }
                parts.Add(values[i]);
            }
            // `string.Concat` renders null values as empty and others via `ToString`, so dates
            // appear in the current culture's format.
            return string.Concat(parts.ToArray());
        }
    }
}
