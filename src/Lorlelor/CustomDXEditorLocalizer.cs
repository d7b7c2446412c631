/*
 * Replaces selected DevExpress WPF editor strings with text from the application's StringTable.
 * GetLocalizedString maps each listed EditorStringId to a fixed numeric StringTable key and hands
 * every other id to the base EditorLocalizer. The class keeps no state, and each call is a single
 * switch lookup.
 */
using DevExpress.Xpf.Editors;
using Localization2;

namespace Lorlelor
{
    public class CustomDXEditorLocalizer : EditorLocalizer
    {
        public override string GetLocalizedString(EditorStringId id)
        {
            // Each case label is a cast integer, so matching follows the enum's underlying value
            // rather than a member name. Whichever member holds that value gets the mapped text.
            switch (id)
            {
                case (EditorStringId)47: return StringTable.Get(71874);
                case (EditorStringId)51: return StringTable.Get(71882);
                case (EditorStringId)48: return StringTable.Get(71890);
                case (EditorStringId)52: return StringTable.Get(71902);
                case (EditorStringId)53: return StringTable.Get(71914);
                case (EditorStringId)50: return StringTable.Get(71924);

                // Keys 70194 and 70186 are also returned by CustomDXPreviewLocalizer, for its ids
                // 2 and 1, so changing either StringTable entry alters text in both localizers.
                case (EditorStringId)0: return StringTable.Get(70194);
                case (EditorStringId)1: return StringTable.Get(70186);
                case (EditorStringId)13: return StringTable.Get(71942);
                case (EditorStringId)3: return StringTable.Get(71958);
                case (EditorStringId)2: return StringTable.Get(71966);

                case (EditorStringId)57: return StringTable.Get(71974);
                case (EditorStringId)58: return StringTable.Get(71982);
                case (EditorStringId)59: return StringTable.Get(71990);
                case (EditorStringId)61: return StringTable.Get(71998);
                case (EditorStringId)63: return StringTable.Get(72006);
                case (EditorStringId)65: return StringTable.Get(72014);
                case (EditorStringId)55: return StringTable.Get(72022);
                case (EditorStringId)54: return StringTable.Get(72030);
                case (EditorStringId)60: return StringTable.Get(72038);
                case (EditorStringId)62: return StringTable.Get(72048);
                case (EditorStringId)64: return StringTable.Get(72058);
                case (EditorStringId)56: return StringTable.Get(72068);
                default: return base.GetLocalizedString(id);
            }
        }
    }
}
