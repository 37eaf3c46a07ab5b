namespace TORTEZA.Writer
{
    /// <summary>
    /// The kind of an item that a writer reports.
    /// </summary>
    public enum ItemType
    {
        Mail,
        Contact,
        DistList,
        Appointment,
        Task,
        Note,
        Journal
    }
}
