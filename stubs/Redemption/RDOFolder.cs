// Stand-in for Redemption (the COM library over Outlook's MAPI), which needs Windows, COM and Outlook: see README.md.
// Folders of a store, their subfolders and their saved items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Redemption
{
    /// <summary>
    /// A folder: its kind sets the kind of item it holds.
    /// </summary>
    public class RDOFolder
    {
        internal readonly RDOPstStore m_objStore;
        internal readonly List<RDOFolder> m_objSubFolders = new List<RDOFolder>();
        internal readonly List<RDOMail> m_objItems = new List<RDOMail>();
        private readonly string m_strName;
        private readonly rdoDefaultFolders? m_objKind;

        internal RDOFolder(RDOPstStore p_objStore, string p_strName, rdoDefaultFolders? p_objKind)
        {
            m_objStore = p_objStore;
            m_strName = p_strName;
            m_objKind = p_objKind;
        }

        public string Name
        {
            get { return m_strName; }
        }

        /// <summary>
        /// The kind of item the folder holds: mail unless its kind says otherwise.
        /// </summary>
        public rdoItemType DefaultItemType
        {
            get
            {
                switch (m_objKind)
                {
                    case rdoDefaultFolders.olFolderCalendar:
                        return rdoItemType.olAppointmentItem;
                    case rdoDefaultFolders.olFolderContacts:
                        return rdoItemType.olContactItem;
                    case rdoDefaultFolders.olFolderJournal:
                        return rdoItemType.olJournalItem;
                    case rdoDefaultFolders.olFolderNotes:
                        return rdoItemType.olNoteItem;
                    case rdoDefaultFolders.olFolderTasks:
                        return rdoItemType.olTaskItem;
                    default:
                        return rdoItemType.olMailItem;
                }
            }
        }

        public RDOFolders Folders
        {
            get { return new RDOFolders(this); }
        }

        public RDOItems Items
        {
            get { return new RDOItems(this, m_objItems); }
        }

        internal XElement ToXml()
        {
            XElement objElement = new XElement("Folder", new XAttribute("name", m_strName), new XAttribute("defaultItemType", DefaultItemType));
            if (m_objKind != null)
            {
                objElement.Add(new XAttribute("kind", m_objKind));
            }
            objElement.Add(m_objItems.Select(i => i.ToXml()));
            objElement.Add(m_objSubFolders.Select(f => f.ToXml()));
            return objElement;
        }

        internal static RDOFolder FromXml(RDOPstStore p_objStore, XElement p_objElement)
        {
            string strKind = (string)p_objElement.Attribute("kind");
            RDOFolder objFolder = new RDOFolder(p_objStore, (string)p_objElement.Attribute("name"),
                strKind == null ? (rdoDefaultFolders?)null : (rdoDefaultFolders)Enum.Parse(typeof(rdoDefaultFolders), strKind));
            objFolder.m_objItems.AddRange(p_objElement.Elements("Item").Select(i => RDOMail.FromXml(objFolder, i)));
            objFolder.m_objSubFolders.AddRange(p_objElement.Elements("Folder").Select(f => FromXml(p_objStore, f)));
            return objFolder;
        }
    }

    /// <summary>
    /// The subfolders of a folder.
    /// </summary>
    public class RDOFolders : IEnumerable<RDOFolder>
    {
        private readonly RDOFolder m_objParent;

        internal RDOFolders(RDOFolder p_objParent)
        {
            m_objParent = p_objParent;
        }

        /// <summary>
        /// Makes a subfolder of that kind (null: mail) and writes the store; throws when the name is taken, as MAPI does.
        /// </summary>
        public RDOFolder Add(string Name, object Type)
        {
            if (Find(Name) != null)
            {
                throw new InvalidOperationException("MAPI_E_COLLISION: a folder named " + Name + " exists");
            }
            RDOFolder objFolder = new RDOFolder(m_objParent.m_objStore, Name, (rdoDefaultFolders?)Type);
            m_objParent.m_objSubFolders.Add(objFolder);
            m_objParent.m_objStore.Write();
            return objFolder;
        }

        internal RDOFolder Find(string p_strName)
        {
            return m_objParent.m_objSubFolders.FirstOrDefault(f => string.Equals(f.Name, p_strName, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<RDOFolder> GetEnumerator()
        {
            return m_objParent.m_objSubFolders.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The saved items of a folder, or those of them that a restriction kept.
    /// </summary>
    public class RDOItems
    {
        private readonly RDOFolder m_objParent;
        private readonly List<RDOMail> m_objItems;

        internal RDOItems(RDOFolder p_objParent, List<RDOMail> p_objItems)
        {
            m_objParent = p_objParent;
            m_objItems = p_objItems;
        }

        public int Count
        {
            get { return m_objItems.Count; }
        }

        /// <summary>
        /// A new item of that kind in the folder: it joins the folder when it is saved.
        /// </summary>
        public RDOMail Add(rdoItemType Type)
        {
            return RDOMail.Create(Type, m_objParent);
        }

        /// <summary>
        /// The item at an index from 1.
        /// </summary>
        public RDOMail Item(int Index)
        {
            return m_objItems[Index - 1];
        }

        /// <summary>
        /// The items whose property equals the value, for a filter "Property = 'value'".
        /// </summary>
        public RDOItems Restrict(string Filter)
        {
            Match objMatch = Regex.Match(Filter, @"^\s*(\w+)\s*=\s*'(.*)'\s*$");
            if (!objMatch.Success)
            {
                throw new ArgumentException("MAPI_E_INVALID_PARAMETER: " + Filter);
            }
            string strName = objMatch.Groups[1].Value;
            string strValue = objMatch.Groups[2].Value.Replace("''", "'");
            return new RDOItems(m_objParent, m_objItems.Where(i => i.GetPropertyText(strName) == strValue).ToList());
        }
    }
}
