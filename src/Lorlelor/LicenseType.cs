namespace Lorlelor
{
    /// <summary>
    /// Licence kind returned by App.License(). Trial is member 0: the demo restrictions that
    /// compare the value with 0 apply to it.
    /// </summary>
    public enum LicenseType
    {
        Trial,
        Hire,
        HASP,
        Free,
        None
    }
}
