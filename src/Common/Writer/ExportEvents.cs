namespace TORTEZA.Writer
{
    /// <summary>
    /// An item was written.
    /// </summary>
    public delegate void ExportSuccess(ItemInfo p_Info);

    /// <summary>
    /// An item could not be written.
    /// </summary>
    public delegate void ExportFailure(ItemInfo p_Info);

    /// <summary>
    /// The disk is full: the handler sets DiskFullContinue to have the writer retry.
    /// </summary>
    public delegate void ExportDriveFull();

    /// <summary>
    /// The writer goes on in another file.
    /// </summary>
    public delegate void ExportFileNameChanged(ExportFileInfo p_objEptFileInfo);
}
