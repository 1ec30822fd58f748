namespace FreeDiscBurner
{
    /// <summary>
    /// One entry of the folder stack; the list reads the folder's path in the compilation.
    /// </summary>
    class MyFolderItem
    {
        public string data;

        public MyFolderItem(string text, string data, int iconIndex, int depth)
        {
            this.data = data;
        }
    }
}
