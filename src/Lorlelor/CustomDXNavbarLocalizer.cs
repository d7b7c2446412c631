/*
 * Overrides three DevExpress WPF NavBar strings with StringTable entries by numeric key; any other
 * NavBarStringId falls through to the base NavBarLocalizer.
 */
using DevExpress.Xpf.NavBar;
using Localization2;

namespace Lorlelor
{
    public class CustomDXNavbarLocalizer : NavBarLocalizer
    {
        public override string GetLocalizedString(NavBarStringId id)
        {
            switch (id)
            {
                case (NavBarStringId)2: return StringTable.Get(72078);
                case (NavBarStringId)0: return StringTable.Get(72094);
                case (NavBarStringId)1: return StringTable.Get(72110);
                default: return base.GetLocalizedString(id);
            }
        }
    }
}
