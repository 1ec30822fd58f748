namespace FreeDiscBurner
{
    /// <summary>
    /// One entry of the folder stack: the folder's row text, its path in the compilation, its icon
    /// and its depth.
    /// </summary>
    class MyFolderItem
    {
        public string text;
        public string data;
        public int iconIndex;
        public int depth;

        public MyFolderItem(string text, string data, int iconIndex, int depth)
        {
            this.text = text;
            this.data = data;
            this.iconIndex = iconIndex;
            this.depth = depth;
        }
    }
}
