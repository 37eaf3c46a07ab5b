namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// The kind of a mailbox item.
    /// </summary>
    public enum IPMClassType
    {
        IPM_Message,
        IPM_Contact,
        IPM_DistList,
        IPM_Appointment,
        IPM_Task,
        IPM_StickyNotes,
        IPM_Activity
    }
}
