using System.Collections;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A distribution list.
    /// </summary>
    public class DistListItem : GenericMessageItem
    {
        public string DLName { get; set; }

        /// <summary>
        /// The list's members (ContactItem: FullName and Email1Address).
        /// </summary>
        public ArrayList Members { get; set; }

        public DistListItem()
        {
            m_objIPMClassType = IPMClassType.IPM_DistList;
        }
    }
}
