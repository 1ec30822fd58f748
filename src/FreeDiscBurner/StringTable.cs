// Stand-in for the program's hidden string table. Its strings are hidden on purpose and are not
// decoded here: each call hands back a placeholder made from the number.
namespace po6XHRjYDHb5gh0QJb
{
    internal static class hBB8dmqBwQSkXcCBt9
    {
        internal static string vNk0cDdWGr(int id) => "[" + id + "]";
    }
}
