namespace TORTEZA.Writer
{
    /// <summary>
    /// The entry point of a writer plug-in: the host program calls CreateInstance.
    /// </summary>
    public abstract class IWriterFactory
    {
        /// <summary>
        /// Gets the host's request: a file path and mode, or a profile.
        /// </summary>
        public abstract IWriter CreateInstance(CreateWriterParams p_objCreateParam);
    }
}
