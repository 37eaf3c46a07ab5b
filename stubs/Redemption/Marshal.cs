// Stand-in for Redemption (the COM library over Outlook's MAPI), which needs Windows, COM and Outlook: see README.md.
// In the global namespace, so that it wins C# name lookup over System.Runtime.InteropServices.Marshal in the writer.

/// <summary>
/// Releases COM objects through the runtime's Marshal; the stand-in's own objects are not COM objects and need no release.
/// </summary>
public static class Marshal
{
    /// <summary>
    /// Releases a COM object; returns 0 for any other object.
    /// </summary>
    public static int ReleaseComObject(object p_objObject)
    {
        if (System.Runtime.InteropServices.Marshal.IsComObject(p_objObject))
        {
            return System.Runtime.InteropServices.Marshal.ReleaseComObject(p_objObject);
        }
        return 0;
    }
}
