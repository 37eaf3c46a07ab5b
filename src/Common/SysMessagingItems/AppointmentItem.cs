namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// An appointment, from its ICS file when there is one, or from its fields.
    /// </summary>
    public class AppointmentItem : GenericMessageItem
    {
        /// <summary>
        /// The appointment's iCalendar (ICS) file, or null.
        /// </summary>
        public string ICSPath { get; set; }

        public string Location { get; set; }

        public AppointmentItem()
        {
            m_objIPMClassType = IPMClassType.IPM_Appointment;
        }
    }
}
