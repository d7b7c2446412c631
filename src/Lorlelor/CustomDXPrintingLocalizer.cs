using DevExpress.Xpf.Printing;

namespace Lorlelor
{
    /// <summary>
    /// Printing localizer: no printing id is mapped, so every id keeps the library's built-in text.
    /// </summary>
    public class CustomDXPrintingLocalizer : PrintingLocalizer
    {
        public override string GetLocalizedString(PrintingStringId id)
        {
            return base.GetLocalizedString(id);
        }
    }
}
