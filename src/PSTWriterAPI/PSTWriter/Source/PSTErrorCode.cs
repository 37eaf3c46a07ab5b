namespace TORTEZA.PSTWriter
{
    /// <summary>
    /// Why the PST writer could not go on.
    /// </summary>
    public enum PSTErrorCode
    {
        PathNull,
        SessionNull,
        ObjectNull
    }
}
