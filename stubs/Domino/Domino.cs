// Stand-in for the Lotus Notes back-end classes (namespace Domino), which need Lotus Notes itself
// and can't be had here. It is no Notes engine: it reads a database from an XML file
// (<database> with <document>, <item>, <attachment>, <view> and <folder> elements; see README.md)
// and offers only the members that NSFReader calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Domino
{
    public class NotesSession
    {
        /// <summary>
        /// Loads the database file; null when it is missing or is not such a database.
        /// </summary>
        public NotesDatabase GetDatabase(string server, string path, bool createOnFail)
        {
            try
            {
                XElement root = XDocument.Load(path).Root;
                return root.Name == "database" ? new NotesDatabase(root) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public NotesDXLExporter CreateDXLExporter()
        {
            return new NotesDXLExporter();
        }

        /// <summary>
        /// Only the bare item name formula: the item's values, or { "" } for an unknown field.
        /// </summary>
        public object Evaluate(string formula, NotesDocument doc)
        {
            object[] values = (object[])doc.GetItemValue(formula.Trim());
            return values.Length > 0 ? values : new object[] { "" };
        }
    }

    public class NotesDatabase
    {
        private readonly XElement m_root;
        private readonly Dictionary<string, XElement> m_documents = new Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);

        internal NotesDatabase(XElement root)
        {
            m_root = root;
            foreach (XElement document in root.Elements("document"))
            {
                m_documents[(string)document.Attribute("noteid")] = document;
            }
        }

        public string ReplicaID
        {
            get { return (string)m_root.Attribute("replicaid") ?? ""; }
        }

        public string type
        {
            get { return (string)m_root.Attribute("type") ?? ""; }
        }

        public object Views
        {
            get { return ViewElements().Select(view => (object)new NotesView(this, view)).ToArray(); }
        }

        public NotesView GetView(string name)
        {
            XElement view = ViewElements().FirstOrDefault(element => (string)element.Attribute("name") == name);
            return view == null ? null : new NotesView(this, view);
        }

        public NotesDocument GetDocumentByID(string noteID)
        {
            XElement document;
            return noteID != null && m_documents.TryGetValue(noteID, out document) ? new NotesDocument(document) : null;
        }

        private IEnumerable<XElement> ViewElements()
        {
            return m_root.Elements().Where(element => element.Name == "view" || element.Name == "folder");
        }
    }

    public class NotesView
    {
        private readonly NotesDatabase m_database;
        private readonly List<string> m_noteIDs;

        internal NotesView(NotesDatabase database, XElement view)
        {
            m_database = database;
            Name = (string)view.Attribute("name");
            IsFolder = view.Name == "folder";
            m_noteIDs = view.Elements("noteref").Select(noteref => (string)noteref.Attribute("id")).ToList();
            AllEntries = new NotesViewEntryCollection(m_noteIDs.Count);
        }

        public string Name { get; private set; }
        public bool IsFolder { get; private set; }
        public NotesViewEntryCollection AllEntries { get; private set; }

        public NotesDocument GetFirstDocument()
        {
            return m_noteIDs.Count > 0 ? m_database.GetDocumentByID(m_noteIDs[0]) : null;
        }

        /// <summary>
        /// The document after the given one in the view's order; null after the last.
        /// </summary>
        public NotesDocument GetNextDocument(NotesDocument document)
        {
            int next = m_noteIDs.FindIndex(id => string.Equals(id, document.NoteID, StringComparison.OrdinalIgnoreCase)) + 1;
            return next > 0 && next < m_noteIDs.Count ? m_database.GetDocumentByID(m_noteIDs[next]) : null;
        }
    }

    public class NotesViewEntryCollection
    {
        internal NotesViewEntryCollection(int count)
        {
            Count = count;
        }

        public int Count { get; private set; }
    }

    public class NotesDocument
    {
        internal readonly XElement Element;

        internal NotesDocument(XElement element)
        {
            Element = element;
        }

        public string NoteID
        {
            get { return (string)Element.Attribute("noteid"); }
        }

        public bool IsDeleted
        {
            get { return (bool?)Element.Attribute("deleted") ?? false; }
        }

        public bool IsValid
        {
            get { return true; }
        }

        public object Key
        {
            get { return NoteID; }
        }

        public object Created
        {
            get { return (DateTime?)Element.Attribute("created") ?? DateTime.MinValue; }
        }

        public int Size
        {
            get { return Encoding.UTF8.GetByteCount(Element.ToString()); }
        }

        public bool HasItem(string name)
        {
            return ItemElement(name) != null;
        }

        /// <summary>
        /// The item's values (string, double or DateTime); an empty array when the item is missing.
        /// </summary>
        public object GetItemValue(string name)
        {
            XElement item = ItemElement(name);
            return item == null ? new object[0] : ValuesOf(item);
        }

        public object Items
        {
            get { return Element.Elements("item").Select(item => (object)new NotesItem((string)item.Attribute("name"), ValuesOf(item))).ToArray(); }
        }

        public NotesEmbeddedObject GetAttachment(string fileName)
        {
            XElement attachment = Element.Elements("attachment").FirstOrDefault(element => (string)element.Attribute("name") == fileName);
            return attachment == null ? null : new NotesEmbeddedObject(System.Convert.FromBase64String(attachment.Value.Trim()));
        }

        private XElement ItemElement(string name)
        {
            return Element.Elements("item").FirstOrDefault(item => string.Equals((string)item.Attribute("name"), name, StringComparison.OrdinalIgnoreCase));
        }

        private static object[] ValuesOf(XElement item)
        {
            return item.Elements().Select(value =>
            {
                switch (value.Name.LocalName)
                {
                    case "number": return (object)double.Parse(value.Value, CultureInfo.InvariantCulture);
                    case "datetime": return (DateTime)value;
                    default: return value.Value;
                }
            }).ToArray();
        }
    }

    public class NotesItem
    {
        internal NotesItem(string name, object[] values)
        {
            Name = name;
            Values = values;
        }

        public string Name { get; private set; }
        public object Values { get; private set; }
    }

    public class NotesEmbeddedObject
    {
        private readonly byte[] m_content;

        internal NotesEmbeddedObject(byte[] content)
        {
            m_content = content;
        }

        public void ExtractFile(string path)
        {
            File.WriteAllBytes(path, m_content);
        }
    }

    public class NotesDXLExporter
    {
        public bool ConvertNotesbitmapsToGIF { get; set; }
        public bool OutputDOCTYPE { get; set; }
        public bool ExitOnFirstFatalError { get; set; }

        /// <summary>
        /// The document as one note element holding its items as they stand in the file.
        /// </summary>
        public string Export(NotesDocument document)
        {
            return new XElement("note", new XAttribute("class", "document"), document.Element.Elements("item")).ToString();
        }
    }
}
