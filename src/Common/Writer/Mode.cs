namespace TORTEZA.Writer.SysWriterCommon
{
    /// <summary>
    /// How a writer opens its file.
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// A new file; a file of that name already there makes name(1).
        /// </summary>
        CREATE,

        /// <summary>
        /// The existing file, keeping its content.
        /// </summary>
        APPEND
    }
}
