// Stand-in for the disc-burning library: its exception, callbacks and the recorder interfaces.
using System;
using System.Collections.Generic;
using AlnoZa.DiscBurnerApi.BurningState;
using AlnoZa.DiscBurnerApi.Defs;
using AlnoZa.DiscBurnerApi.DiscProperties;
using AlnoZa.DiscBurnerApi.InputParams;

namespace AlnoZa.DiscBurnerApi
{
    public class BurnerException : Exception
    {
        public BurnerException(string message) : base(message)
        {
        }
    }

    public delegate void EraseProgressHandler(object sender, string message, int currentSector, int totalSector);

    public delegate void BurnProgressHandler(object sender, string message, BurningFilesState state);

    public delegate void OperationCompleteHandler(object sender, string message);

    public interface IDeviceInfo
    {
        string FriendlyName { get; }
    }

    /// <summary>
    /// The operations run synchronously and call onComplete when they end, stopped or not; a
    /// refused request throws BurnerException before any work.
    /// </summary>
    public interface IBurner
    {
        /// <summary>
        /// True while this process runs an operation on the drive.
        /// </summary>
        bool Busy { get; }

        bool IsDiscInserted();
        bool IsInsertedDiscBlank();
        bool IsInsertedDiscSupported();
        bool IsInsertedMediaSupportMultisession();
        bool CanWriteDisc();
        BurnMediaPhysicalType GetInsertedDiscRecorderType();
        BurnMediaState GetCurrentMediaState();
        IList<DiscWriteSpeedInfo> GetMediaWriteSpeeds();
        DiscSize GetDiscSize();
        void EraseDisc(InputParamsToErase p, EraseProgressHandler onProgress, OperationCompleteHandler onComplete);
        void BurnFilesToDisc(InputParamsToBurnFiles p, BurnProgressHandler onProgress, OperationCompleteHandler onComplete);
        void BurnIsoToDisc(InputParamsToBurnIso p, BurnProgressHandler onProgress, OperationCompleteHandler onComplete);
        void StopOperation();
        void EjectMedia();
    }

    public interface IBurnerManager
    {
        int GetDevicesCount();
        IDeviceInfo GetDeviceByIndex(int index);
        IBurner GetBurner(IDeviceInfo device);
        string GetTempDirectoryForStashFiles();
    }
}
