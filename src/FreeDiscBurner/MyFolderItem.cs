namespace FreeDiscBurner
{
    /// <summary>
    /// One entry of the folder stack; the list reads the folder's path in the compilation.
    /// </summary>
    class MyFolderItem
    {
        public string path;

        public MyFolderItem(string text, string path, int iconIndex, int depth)
        {
            this.path = path;
        }
    }
}
