// Stand-in for the program's hidden string table (Localization2.StringTable). The table's strings
// are hidden from the reader and are not part of this source: this stand-in returns no text
// (string.Empty for every number) and decodes nothing.

namespace Localization2
{
    public static class StringTable
    {
        public static string kiC3SpZwr3(int id)
        {
            return string.Empty;
        }

        public static string Get(int id)
        {
            return string.Empty;
        }

        public static string GetString(int id)
        {
            return string.Empty;
        }
    }
}
