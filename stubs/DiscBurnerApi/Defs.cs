// Stand-in for the disc-burning library: its enums, disc properties, progress state and job parameters.
using System;
using System.Collections.Generic;

namespace AlnoZa.DiscBurnerApi.Defs
{
    public enum BurnMediaPhysicalType
    {
        Unknown, Cdrom, Cdr, Cdrw, Dvdrom, Dvdram, Dvdplusr, Dvdplusrw, DvdplusrDuallayer, Dvddashr, Dvddashrw,
        DvddashrDuallayer, DvdplusrwDuallayer, Bdrom, Bdr, Bdre
    }

    public enum BurnFileSystemType { Iso9660, Joliet, Udf }

    public enum BurnVerificationType { None }

    public enum BurnWriteActionType { FormattingMedia, WritingData }

    [Flags]
    public enum BurnMediaState { Unknown = 0, Busy = 1 }
}

namespace AlnoZa.DiscBurnerApi.DiscProperties
{
    /// <summary>
    /// A write speed in sectors per second.
    /// </summary>
    public class DiscWriteSpeedInfo
    {
        public int WriteSpeed { get; set; }
    }

    /// <summary>
    /// Sizes in bytes.
    /// </summary>
    public class DiscSize
    {
        public long TotalSize { get; set; }
        public long FreeSize { get; set; }
    }
}

namespace AlnoZa.DiscBurnerApi.BurningState
{
    /// <summary>
    /// StartLba is the first sector of the job, SectorCount the sectors of the whole job.
    /// </summary>
    public class BurningFilesState
    {
        public long StartLba { get; set; }
        public long LastWrittenLba { get; set; }
        public long SectorCount { get; set; }
    }
}

namespace AlnoZa.DiscBurnerApi.InputParams
{
    using AlnoZa.DiscBurnerApi.Defs;

    public class InputParamsToErase
    {
        public string ClientName;
        public bool ExclusiveAccess;
        public bool RepairUnrecognizedRwMedia;
        public bool FullErase;
        public bool EjectMedia;
    }

    /// <summary>
    /// DiscWriteSpeed is an index into the drive's GetMediaWriteSpeeds list.
    /// </summary>
    public class InputParamsToBurnFiles
    {
        public string ClientName;
        public bool ExclusiveAccess;
        public bool EjectMedia;
        public BurnVerificationType VerificationLevel;
        public string VolumeName;
        public int DiscWriteSpeed;
        public List<BurnFileSystemType> FileSystemTypes;
        public MediaItem.MediaFileLayout MediaItems;
        public bool CloseMedia;
        public bool ContinueMultiSession;
        public string TempDirectoryForStashFiles;
    }

    /// <summary>
    /// DiscWriteSpeed is an index into the drive's GetMediaWriteSpeeds list.
    /// </summary>
    public class InputParamsToBurnIso
    {
        public string FilePath;
        public bool EjectMedia;
        public bool CloseMedia;
        public bool ExclusiveAccess;
        public string VolumeName;
        public BurnVerificationType VerificationLevel;
        public int DiscWriteSpeed;
        public int MaxWaitToFinishSeconds;
        public string ClientName;
        public bool ContinueMultiSession;
    }
}
