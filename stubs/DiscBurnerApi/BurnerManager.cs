// Stand-in for the disc-burning library: the recorders, emulated as folders on this machine.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using AlnoZa.DiscBurnerApi.BurningState;
using AlnoZa.DiscBurnerApi.Defs;
using AlnoZa.DiscBurnerApi.DiscProperties;
using AlnoZa.DiscBurnerApi.DiscSpec;
using AlnoZa.DiscBurnerApi.InputParams;
using Kind = AlnoZa.DiscBurnerApi.Defs.BurnMediaPhysicalType;

namespace AlnoZa.DiscBurnerApi
{
    /// <summary>
    /// Each one-character subfolder of the folder named by DISCBURNER_DRIVES is a drive; that
    /// folder becomes the current directory, so "D/c" (a drive's disc content) resolves.
    /// </summary>
    public class BurnerManager : IBurnerManager
    {
        private readonly string root;
        private readonly Dictionary<string, StandInDrive> known = new Dictionary<string, StandInDrive>();

        public BurnerManager()
        {
            string folder = Environment.GetEnvironmentVariable("DISCBURNER_DRIVES");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return;
            root = Path.GetFullPath(folder);
            Environment.CurrentDirectory = root;
        }

        public int GetDevicesCount() => Drives().Count;

        public IDeviceInfo GetDeviceByIndex(int index) => Drives()[index];

        public IBurner GetBurner(IDeviceInfo device) => (StandInDrive)device;

        public string GetTempDirectoryForStashFiles() => Path.Combine(Path.GetTempPath(), "DiscBurnerStash");

        private List<StandInDrive> Drives()
        {
            var drives = new List<StandInDrive>();
            if (root == null || !Directory.Exists(root))
                return drives;
            foreach (string letter in Directory.GetDirectories(root).Select(Path.GetFileName).Where(n => n.Length == 1).OrderBy(n => n, StringComparer.Ordinal))
            {
                if (!known.TryGetValue(letter, out StandInDrive drive))
                    known[letter] = drive = new StandInDrive(root, letter);
                drives.Add(drive);
            }
            return drives;
        }
    }

    /// <summary>
    /// A drive folder holds disc.txt (key=value lines: type, capacity in bytes, closed, busy) and
    /// the disc's content in the folder "c"; no disc.txt means no disc.
    /// </summary>
    internal class StandInDrive : IBurner, IDeviceInfo
    {
        private const int SectorSize = AllDiscSpec.SectorSize;

        private static readonly Kind[] WriteOnce =
            { Kind.Cdr, Kind.Dvdplusr, Kind.Dvddashr, Kind.DvdplusrDuallayer, Kind.DvddashrDuallayer, Kind.Bdr };
        private static readonly Kind[] ReadOnly = { Kind.Cdrom, Kind.Dvdrom, Kind.Bdrom };

        private readonly string folder, content, discFile;
        private volatile bool busy, stop;

        // The running write job.
        private BurnProgressHandler progress;
        private Stopwatch clock;
        private long startLba, written, total;
        private int speed;

        private class Disc
        {
            public Kind Type;
            public long Capacity;
            public bool Closed, Busy;
        }

        public StandInDrive(string root, string letter)
        {
            folder = Path.Combine(root, letter);
            content = Path.Combine(folder, "c");
            discFile = Path.Combine(folder, "disc.txt");
            FriendlyName = letter + "/c stand-in recorder";
        }

        public string FriendlyName { get; }

        public bool Busy => busy;

        public bool IsDiscInserted() => Read() != null;

        public bool IsInsertedDiscBlank() => Read() is Disc d && IsBlank(d);

        public bool IsInsertedDiscSupported() => GetInsertedDiscRecorderType() != Kind.Unknown;

        public bool IsInsertedMediaSupportMultisession() =>
            Read() is Disc d && d.Type != Kind.Unknown && !d.Closed && !ReadOnly.Contains(d.Type);

        public bool CanWriteDisc()
        {
            return Read() is Disc d && !d.Busy && d.Type != Kind.Unknown && !ReadOnly.Contains(d.Type) && !d.Closed
                && (IsRewritable(d.Type) || IsBlank(d)) && Free(d) > 0;
        }

        public Kind GetInsertedDiscRecorderType() => Read()?.Type ?? Kind.Unknown;

        /// <summary>
        /// Busy when disc.txt says so: another program holds the drive.
        /// </summary>
        public BurnMediaState GetCurrentMediaState() => Read() is Disc d && d.Busy ? BurnMediaState.Busy : BurnMediaState.Unknown;

        public IList<DiscWriteSpeedInfo> GetMediaWriteSpeeds() => Speeds(GetInsertedDiscRecorderType());

        public DiscSize GetDiscSize() =>
            Read() is Disc d ? new DiscSize { TotalSize = d.Capacity, FreeSize = Free(d) } : new DiscSize();

        public void EraseDisc(InputParamsToErase p, EraseProgressHandler onProgress, OperationCompleteHandler onComplete)
        {
            Disc d = Check(false);
            if (!IsRewritable(d.Type))
                throw new BurnerException("The inserted disc is not rewritable.");
            Run(() =>
            {
                Directory.CreateDirectory(content);
                string[] files = Directory.GetFiles(content, "*", SearchOption.AllDirectories);
                int totalSectors = (int)Math.Max(1, files.Sum(OnDisc) / SectorSize);
                int freed = 0;
                onProgress(this, "Erasing", 0, totalSectors);
                foreach (string file in files)
                {
                    if (stop)
                        return;
                    freed += (int)(OnDisc(file) / SectorSize);
                    File.Delete(file);
                    onProgress(this, "Erasing", freed, totalSectors);
                }
                foreach (string dir in Directory.GetDirectories(content))
                    Directory.Delete(dir, true);
                SetClosed(false);
            }, p.EjectMedia, onComplete, "Erase complete");
        }

        public void BurnFilesToDisc(InputParamsToBurnFiles p, BurnProgressHandler onProgress, OperationCompleteHandler onComplete)
        {
            Disc d = Check(true);
            if (d.Closed)
                throw new BurnerException("The disc is closed.");
            if (WriteOnce.Contains(d.Type) && !IsBlank(d))
                throw new BurnerException("The write-once disc is not blank.");
            long size = p.MediaItems.GetSizeOnDisc();
            if (size > Free(d))
                throw new BurnerException("The files do not fit in the free space of the disc.");
            Run(() =>
            {
                StartWriting(d, p.DiscWriteSpeed, size, onProgress);
                if (Enumerable.Range(0, p.MediaItems.GetRootItemCount()).All(i => Copy(p.MediaItems.GetRootItemByIndex(i), content)) && p.CloseMedia)
                    SetClosed(true);
            }, p.EjectMedia, onComplete, "Writing complete");
        }

        public void BurnIsoToDisc(InputParamsToBurnIso p, BurnProgressHandler onProgress, OperationCompleteHandler onComplete)
        {
            Disc d = Check(true);
            if (!IsBlank(d))
                throw new BurnerException("The disc is not blank.");
            long size = AllDiscSpec.RoundUp(new FileInfo(p.FilePath).Length);
            if (size > d.Capacity)
                throw new BurnerException("The image is bigger than the disc.");
            Run(() =>
            {
                StartWriting(d, p.DiscWriteSpeed, size, onProgress);
                if (Write(p.FilePath, Path.Combine(content, Path.GetFileName(p.FilePath))) && p.CloseMedia)
                    SetClosed(true);
            }, p.EjectMedia, onComplete, "Writing complete");
        }

        public void StopOperation() => stop = true;

        /// <summary>
        /// Renames disc.txt to ejected.txt, so the drive has no disc until it is renamed back.
        /// </summary>
        public void EjectMedia()
        {
            if (!File.Exists(discFile))
                return;
            string ejected = Path.Combine(folder, "ejected.txt");
            File.Delete(ejected);
            File.Move(discFile, ejected);
        }

        private static bool IsRewritable(Kind type) =>
            type != Kind.Unknown && !WriteOnce.Contains(type) && !ReadOnly.Contains(type);

        private static List<DiscWriteSpeedInfo> Speeds(Kind type)
        {
            int x1 = AllDiscSpec.SectorsPer1x(type);
            int[] factors = type == Kind.Unknown ? new int[0]
                : x1 == 75 ? new[] { 48, 32, 16 } : x1 == 675 ? new[] { 16, 8, 4 } : new[] { 6, 4, 2 };
            return factors.Select(f => new DiscWriteSpeedInfo { WriteSpeed = f * x1 }).ToList();
        }

        private Disc Read()
        {
            if (!File.Exists(discFile))
                return null;
            var keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string[] kv in File.ReadAllLines(discFile).Select(l => l.Split(new[] { '=' }, 2)).Where(kv => kv.Length == 2))
                keys[kv[0].Trim()] = kv[1].Trim();
            bool Yes(string key) => keys.TryGetValue(key, out string v) && v.Equals("yes", StringComparison.OrdinalIgnoreCase);
            var disc = new Disc { Closed = Yes("closed"), Busy = Yes("busy") };
            Enum.TryParse(keys.TryGetValue("type", out string type) ? type : "", true, out disc.Type);
            long.TryParse(keys.TryGetValue("capacity", out string capacity) ? capacity : "", out disc.Capacity);
            return disc;
        }

        private void SetClosed(bool closed)
        {
            List<string> lines = File.ReadAllLines(discFile)
                .Where(l => !l.Split('=')[0].Trim().Equals("closed", StringComparison.OrdinalIgnoreCase)).ToList();
            lines.Add("closed=" + (closed ? "yes" : "no"));
            File.WriteAllLines(discFile, lines);
        }

        private bool IsEmpty() => !Directory.Exists(content) || !Directory.EnumerateFileSystemEntries(content).Any();

        private bool IsBlank(Disc d) => !d.Closed && IsEmpty();

        private static long OnDisc(string file) => AllDiscSpec.RoundUp(new FileInfo(file).Length);

        private long UsedBytes() =>
            Directory.Exists(content) ? Directory.EnumerateFiles(content, "*", SearchOption.AllDirectories).Sum(OnDisc) : 0;

        private long Free(Disc d) => Math.Max(0, d.Capacity - UsedBytes());

        private Disc Check(bool write)
        {
            Disc d = Read();
            if (d == null)
                throw new BurnerException("No disc is inserted.");
            if (d.Busy || busy)
                throw new BurnerException("The drive is busy.");
            if (write && d.Type == Kind.Unknown)
                throw new BurnerException("The inserted disc is not supported.");
            if (write && ReadOnly.Contains(d.Type))
                throw new BurnerException("The disc is read-only.");
            return d;
        }

        private void Run(Action work, bool eject, OperationCompleteHandler onComplete, string doneMessage)
        {
            stop = false;
            busy = true;
            try
            {
                work();
            }
            finally
            {
                busy = false;
            }
            if (eject)
                EjectMedia();
            onComplete(this, stop ? "Stopped" : doneMessage);
        }

        private void StartWriting(Disc d, int speedIndex, long bytes, BurnProgressHandler onProgress)
        {
            List<DiscWriteSpeedInfo> speeds = Speeds(d.Type);
            speed = speeds[speedIndex >= 0 && speedIndex < speeds.Count ? speedIndex : 0].WriteSpeed;
            startLba = UsedBytes() / SectorSize;
            total = Math.Max(1, AllDiscSpec.RoundUp(bytes) / SectorSize);
            written = 0;
            progress = onProgress;
            clock = Stopwatch.StartNew();
            Directory.CreateDirectory(content);
            Report();
        }

        private void Report()
        {
            progress(this, "Writing", new BurningFilesState { StartLba = startLba, LastWrittenLba = startLba + written, SectorCount = total });
        }

        private bool Copy(MediaItem.IMediaItem item, string into)
        {
            string target = Path.Combine(into, item.NameDefinedByUser);
            if (!item.IsDirectory)
                return Write(item.Path, target);
            Directory.CreateDirectory(target);
            return item.SubItems.All(sub => Copy(sub, target));
        }

        /// <summary>
        /// Copies one file in chunks at the job's write speed; false when stopped.
        /// </summary>
        private bool Write(string source, string target)
        {
            if (stop)
                return false;
            byte[] buffer = new byte[32 * SectorSize];
            long first = written, bytes = 0;
            using (FileStream input = File.OpenRead(source))
            using (FileStream output = File.Create(target))
            {
                int n;
                while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    if (stop)
                        return false;
                    output.Write(buffer, 0, n);
                    bytes += n;
                    written = first + AllDiscSpec.RoundUp(bytes) / SectorSize;
                    long due = written * 1000 / speed - clock.ElapsedMilliseconds;
                    if (due > 0)
                        Thread.Sleep((int)due);
                    Report();
                }
            }
            return !stop;
        }
    }
}
