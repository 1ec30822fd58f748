// Stand-in for the program's hidden string table. Its strings are hidden on purpose and are not
// decoded here: each call hands back a placeholder made from the number.
namespace FreeDiscBurner
{
    internal static class StringTable
    {
        internal static string Get(int id) => "[" + id + "]";
    }
}
