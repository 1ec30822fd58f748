// Stand-in for the framework's common English texts.
namespace AlnoZa.Resources
{
    public static class CommonData
    {
        public static string NewFolder { get { return "New folder"; } }
        public static string WantSolution { get { return "Do you want to look for a solution?"; } }
        public static string Confirm { get { return "Confirm"; } }
        public static string Cancelled { get { return "Cancelled"; } }
        public static string DragAndDropFilesHere { get { return "Drag and drop files here"; } }
    }
}
