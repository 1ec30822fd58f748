// Stand-in for the disc-burning library: speed factors and names of the disc kinds.
using System;
using AlnoZa.DiscBurnerApi.Defs;
using Kind = AlnoZa.DiscBurnerApi.Defs.BurnMediaPhysicalType;

namespace AlnoZa.DiscBurnerApi.DiscSpec
{
    public static class AllDiscSpec
    {
        internal const int SectorSize = 2048;

        /// <summary>
        /// Sectors per second at 1x for the family of the disc kind; unknown kinds count as CD.
        /// </summary>
        internal static int SectorsPer1x(Kind type)
        {
            switch (type)
            {
                case Kind.Unknown:
                case Kind.Cdrom:
                case Kind.Cdr:
                case Kind.Cdrw:
                    return 75;
                case Kind.Bdrom:
                case Kind.Bdr:
                case Kind.Bdre:
                    return 2195;
                default:
                    return 675;
            }
        }

        internal static long RoundUp(long bytes) => (bytes + SectorSize - 1) / SectorSize * SectorSize;

        /// <summary>
        /// Turns a speed in sectors per second into the "X" factor of the disc's family.
        /// </summary>
        public static double GetDriveRecordingSpeed(BurnMediaPhysicalType type, uint writeSpeed)
        {
            return Math.Round((double)writeSpeed / SectorsPer1x(type), 1);
        }
    }
}

namespace AlnoZa.DiscBurnerApi.Utils
{
    public static class CommonUtils
    {
        private static readonly string[] Names =
        {
            "Unknown", "CD-ROM", "CD-R", "CD-RW", "DVD-ROM", "DVD-RAM", "DVD+R", "DVD+RW", "DVD+R DL", "DVD-R", "DVD-RW",
            "DVD-R DL", "DVD+RW DL", "BD-ROM", "BD-R", "BD-RE"
        };

        public static string MediaPhysicalTypeToString(BurnMediaPhysicalType t)
        {
            return (int)t >= 0 && (int)t < Names.Length ? Names[(int)t] : Names[0];
        }
    }
}
