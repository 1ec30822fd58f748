// Stand-in for the disc utilities: the verdict of a drive scan and its English texts.
namespace AlnoZa.DiscUtils
{
    public enum DiscResolution
    {
        Success,
        ProbablyBad,
        NoDisc,
        BurnerBusy
    }

    public static class StringResources
    {
        public static string InvalidBurner { get { return "invalid burner"; } }
        public static string NoDisc { get { return "no disc"; } }
        public static string BurnerBusy { get { return "burner busy"; } }
        public static string DriveBusy { get { return "The drive is busy."; } }
    }
}
