// Stand-in for the framework API's names of settings shared by its programs.
namespace AlnoZa.AppFxApi
{
    public static class Defs
    {
        public enum PN
        {
            OutputFolder,
            ShutDown
        }
    }
}
