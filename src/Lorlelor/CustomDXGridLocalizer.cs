using DevExpress.Xpf.Grid;

namespace Lorlelor
{
    /// <summary>
    /// Grid localizer: no grid id is mapped, so every id keeps the library's built-in text.
    /// </summary>
    public class CustomDXGridLocalizer : GridControlLocalizer
    {
        public override string GetLocalizedString(GridControlStringId id)
        {
            return base.GetLocalizedString(id);
        }
    }
}
