// Stand-in for the burn utilities: the actions a disc allows and their English texts.
namespace AlnoZa.BurnUtils
{
    public enum BurnAction
    {
        None,
        NoDisc,
        Erase,
        WriteData,
        WriteIso,
        WriteDVDVideo,
        NeedEraseBeforeWriteIso,
        NeedEraseBeforeWriteDVDVideo
    }

    public static class StringResources
    {
        public static string PleaseInsertDisc { get { return "Please insert a disc."; } }
        public static string DiscIsNotEraseable { get { return "The disc cannot be erased."; } }
        public static string NotEnoughFreeSpace { get { return "There is not enough free space."; } }
        public static string FreeSpace { get { return "Free space:"; } }
        public static string RequiredSpace { get { return "Required space:"; } }
        public static string ClearPlace { get { return "Please free some space. Continue anyway?"; } }
        public static string DiscIsNotWriteable { get { return "The disc is not writeable."; } }
        public static string NoRecorders { get { return "No recorders found"; } }
        public static string ProbablyBad { get { return "(probably bad)"; } }
    }

    public static class ResourceSet
    {
        public static class Resource
        {
            public static string ProductName { get { return "Disc Burner"; } }
            public static string CheckForMediaType { get { return "Do you want to check which media types are supported?"; } }
        }
    }
}
