/*
 * Runs the checks before a disc is erased or burned and builds the parameters for a files burn,
 * all driven by the burnActions list describing the disc in the chosen recorder. The erase button
 * starts a full erase through burnController once PrepareWorker has waited out any running job, or
 * it tells the user why the erase cannot start. ValidateBeforeBurn and CheckFreeSpaceOfTempDrive
 * return false after the user has been told of a problem. GetInputParamsToBurnFiles turns the
 * settings stored under the PN names, together with compilationLayout, into the request for
 * writing files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AlnoZa.AppFx;
using BurnUtils = AlnoZa.BurnUtils;
using DiscBurnerApi = AlnoZa.DiscBurnerApi;
using DiscBurning;

namespace FreeDiscBurner
{
	public partial class Main : DvsMain
	{
		private void btnErase_Click(object sender, EventArgs e)
		{
			if (Main.Log.IsInfoEnabled)
			{
				Main.Log.Info(StringTable.Get(3160));
			}
			// An erase starts only when Erase is among the actions; otherwise the message says
			// whether the disc is missing or just not erasable.
			if (this.burnActions.Contains(BurnUtils.BurnAction.Erase))
			{
				SetControlsEnabled(false);
				DiscBurnerApi.InputParams.InputParamsToErase inputParamsToErase = new DiscBurnerApi.InputParams.InputParamsToErase();
				inputParamsToErase.ClientName = StringTable.Get(3356);
				inputParamsToErase.ExclusiveAccess = true;
				inputParamsToErase.RepairUnrecognizedRwMedia = false;
				inputParamsToErase.FullErase = true;
				// Ejecting after the erase defaults to true when the setting was never stored.
				inputParamsToErase.EjectMedia = this.GetProvider().Get(StringTable.Get(3386), true);
				this.progressForm.HideAndClear();
				// Called before StartBurn so the erase does not start while the startup scan or
				// the scan after the last job is still running.
				PrepareWorker();
				// The recorder index falls back to 0 when no recorder choice is saved.
				this.burnController.StartBurn(new BurnRequest { BurnerIndex = this.GetProvider().Get(Main.PN.RecorderIndex.ToString(), 0), EraseMedia = true, EraseParams = inputParamsToErase });
				this.progressForm.ShowProgressForm(string.Empty, false);
				// The close button stays disabled until WorkCompletedHandler enables it when the
				// job ends.
				this.progressForm.EnableBtnClose(false);
				if (Main.Log.IsInfoEnabled)
				{
					Main.Log.Info(StringTable.Get(3424));
				}
				return;
			}
			if (this.burnActions.Contains(BurnUtils.BurnAction.NoDisc))
			{
				ShowMessage(BurnUtils.StringResources.PleaseInsertDisc, GetAppTitleText());
				if (Main.Log.IsInfoEnabled)
				{
					Main.Log.Info(StringTable.Get(3204));
				}
			}
			else
			{
				ShowMessage(BurnUtils.StringResources.DiscIsNotEraseable, GetAppTitleText());
				if (Main.Log.IsInfoEnabled)
				{
					Main.Log.Info(StringTable.Get(3278));
				}
			}
			// Reached only on the paths that started no erase.
			UpdateBurnActions(true);
		}

		private bool CheckFreeSpaceOfTempDrive()
		{
			// Each step divides by 1024, so a 1.5 GB compilation is shown in GB and a 512 MB one
			// (0.5 GB) in MB. Exactly 1 GB is not above 1, so it is shown as 1024 MB.
			double sizeOnDiscKb = this.compilationLayout.GetSizeOnDisc() / 1024L;
			double sizeOnDiscMb = sizeOnDiscKb / 1024d;
			double sizeOnDiscGb = sizeOnDiscMb / 1024d;
			string requiredSpaceText;
			if (sizeOnDiscGb > 1d)
			{
				requiredSpaceText = (string)ConcatStrings(StringTable.Get(3468), sizeOnDiscGb.ToString(StringTable.Get(3474)), StringTable.Get(3482));
			}
			else
			{
				requiredSpaceText = (string)ConcatStrings(StringTable.Get(3494), sizeOnDiscMb.ToString(StringTable.Get(3500)), StringTable.Get(3508));
			}
			string tempDirectory = this.GetProvider().getString(Main.PN.TempDirectory.ToString());
			// Free space is measured on the drive that holds the configured temp directory, which
			// GetInputParamsToBurnFiles also passes on as the stash directory.
			DriveInfo driveInfo = new DriveInfo((string)GetPathRoot(tempDirectory));
			double freeSpaceKb = GetAvailableFreeSpace(driveInfo) / 1024L;
			double freeSpaceMb = freeSpaceKb / 1024d;
			double freeSpaceGb = freeSpaceMb / 1024d;
			string freeSpaceText;
			if (freeSpaceGb > 1d)
			{
				freeSpaceText = (string)ConcatStrings(StringTable.Get(3520), freeSpaceGb.ToString(StringTable.Get(3526)), StringTable.Get(3534));
			}
			else
			{
				freeSpaceText = (string)ConcatStrings(StringTable.Get(3546), freeSpaceMb.ToString(StringTable.Get(3552)), StringTable.Get(3560));
			}
			// The decision compares byte counts, not the rounded texts, which serve only the
			// message.
			if (GetAvailableFreeSpace(driveInfo) >= this.compilationLayout.GetSizeOnDisc())
			{
				return true;
			}
			string[] message = new string[9];
			message[0] = BurnUtils.StringResources.NotEnoughFreeSpace;
			message[1] = StringTable.Get(3572);
			message[2] = BurnUtils.StringResources.FreeSpace;
			message[3] = freeSpaceText;
			message[4] = StringTable.Get(3580);
			message[5] = BurnUtils.StringResources.RequiredSpace;
			message[6] = requiredSpaceText;
			message[7] = StringTable.Get(3586);
			message[8] = BurnUtils.StringResources.ClearPlace;
			// Answering Yes lets the burn go ahead despite the shortage. Answering No logs it,
			// refreshes the burn actions and returns false.
			if (ShowMessageBox(ConcatStringArray(message), GetAppTitleText(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				return true;
			}
			if (Main.Log.IsInfoEnabled)
			{
				Main.Log.Info(StringTable.Get(3594));
			}
			UpdateBurnActions(false);
			return false;
		}

		private bool ValidateBeforeBurn()
		{
			if (Main.Log.IsInfoEnabled)
			{
				Main.Log.Info(StringTable.Get(3664));
			}
			// None of the write actions is possible, so the user is told why and the burn is
			// refused.
			if (!this.burnActions.Contains(BurnUtils.BurnAction.WriteData) && !this.burnActions.Contains(BurnUtils.BurnAction.WriteIso) && !this.burnActions.Contains(BurnUtils.BurnAction.NeedEraseBeforeWriteIso))
			{
				if (this.burnActions.Contains(BurnUtils.BurnAction.NoDisc))
				{
					ShowMessage(BurnUtils.StringResources.PleaseInsertDisc, GetAppTitleText());
					if (Main.Log.IsInfoEnabled)
					{
						Main.Log.Info(StringTable.Get(3698));
					}
				}
				else
				{
					ShowMessage(BurnUtils.StringResources.DiscIsNotEraseable, GetAppTitleText());
					if (Main.Log.IsInfoEnabled)
					{
						Main.Log.Info(StringTable.Get(3746));
					}
				}
				return false;
			}
			// The data path is taken only when no image is open (imagePath is empty). Otherwise
			// control falls through to the ISO checks.
			if (this.burnActions.Contains(BurnUtils.BurnAction.WriteData) && IsNullOrEmpty(this.imagePath))
			{
				// Data written together with the content from m_GarbageLayout must stay strictly below
				// the disc capacity, so an exact fit is refused. The ISO check further down allows
				// an exact fit (<=).
				if (this.compilationLayout.GetSizeOnDisc() + this.m_GarbageLayout.GetSizeOnDisc() >= this.burnerInfoList[this.GetProvider().getInt(Main.PN.RecorderIndex.ToString())].DiscSize.TotalSize)
				{
					ShowMessage(GetNotEnoughSpaceOnDiscText(), GetAppTitleText());
					if (Main.Log.IsInfoEnabled)
					{
						Main.Log.Info(StringTable.Get(3820));
					}
					return false;
				}
				// An empty compilation is refused even though it fits.
				if (this.compilationLayout.GetRootItemCount() == 0)
				{
					ShowMessage(GetNoFilesToBurnText(), GetAppTitleText());
					if (Main.Log.IsInfoEnabled)
					{
						Main.Log.Info(StringTable.Get(3886));
					}
					return false;
				}
				return true;
			}
			// An image is open but no ISO action applies, so validation passes without a size
			// check.
			if (!this.burnActions.Contains(BurnUtils.BurnAction.WriteIso) && !this.burnActions.Contains(BurnUtils.BurnAction.NeedEraseBeforeWriteIso))
			{
				return true;
			}
			// When imagePath is empty, there is no file to measure, so the size check is skipped
			// and validation passes.
			if (IsNullOrEmpty(this.imagePath))
			{
				return true;
			}
			// An image exactly as large as the disc is accepted. The recorder index has no
			// fallback here, so the saved index must be a valid position in burnerInfoList, or
			// indexing throws.
			if (GetFileLength(new FileInfo(this.imagePath)) <= this.burnerInfoList[this.GetProvider().getInt(Main.PN.RecorderIndex.ToString())].DiscSize.TotalSize)
			{
				return true;
			}
			if (Main.Log.IsInfoEnabled)
			{
				Main.Log.Info(StringTable.Get(3936));
			}
			ShowMessage(GetNotEnoughSpaceOnDiscText(), GetAppTitleText());
			return false;
		}

		private DiscBurnerApi.InputParams.InputParamsToBurnFiles GetInputParamsToBurnFiles()
		{
			if (Main.Log.IsInfoEnabled)
			{
				Main.Log.Info(StringTable.Get(4002));
			}
			DiscBurnerApi.InputParams.InputParamsToBurnFiles inputParamsToBurnFiles = new DiscBurnerApi.InputParams.InputParamsToBurnFiles();
			inputParamsToBurnFiles.ClientName = StringTable.Get(4054);
			inputParamsToBurnFiles.ExclusiveAccess = true;
			inputParamsToBurnFiles.EjectMedia = this.GetProvider().getBool(Main.PN.Eject.ToString());
			// No verification pass follows the write.
			inputParamsToBurnFiles.VerificationLevel = DiscBurnerApi.Defs.BurnVerificationType.None;
			// When no disc title is stored, the volume name comes from DefaultVolumeName.
			inputParamsToBurnFiles.VolumeName = IsNullOrEmpty(this.GetProvider().getString(Main.PN.DiscTitle.ToString())) ? DefaultVolumeName() : this.GetProvider().getString(Main.PN.DiscTitle.ToString());
			inputParamsToBurnFiles.DiscWriteSpeed = this.GetProvider().getInt(Main.PN.SpeedIndex.ToString());
			List<DiscBurnerApi.Defs.BurnFileSystemType> list = new List<DiscBurnerApi.Defs.BurnFileSystemType>();
			if (this.GetProvider().getBool(Main.PN.ISO9660Check.ToString()))
			{
				list.Add(DiscBurnerApi.Defs.BurnFileSystemType.Iso9660);
			}
			if (this.GetProvider().getBool(Main.PN.JolietCheck.ToString()))
			{
				list.Add(DiscBurnerApi.Defs.BurnFileSystemType.Joliet);
			}
			if (this.GetProvider().getBool(Main.PN.UDFCheck.ToString()))
			{
				list.Add(DiscBurnerApi.Defs.BurnFileSystemType.Udf);
			}
			// When no file system is ticked, UDF is used, so the list is never empty.
			if (GetFileSystemTypeCount(list) == 0)
			{
				list.Add(DiscBurnerApi.Defs.BurnFileSystemType.Udf);
			}
			inputParamsToBurnFiles.FileSystemTypes = list;
			inputParamsToBurnFiles.MediaItems = this.compilationLayout;
			bool closeMedia = false;
			// Two root folders whose user-defined names match either of two fixed pairs, in either
			// order, force the disc to be closed with no further session, whatever FinalizeDisc
			// says.
			if (this.compilationLayout.GetRootItemCount() == 2)
			{
				closeMedia = (this.compilationLayout.GetRootItemByIndex(0).IsDirectory
						&& StringsEqual(this.compilationLayout.GetRootItemByIndex(0).NameDefinedByUser, StringTable.Get(4084))
						&& this.compilationLayout.GetRootItemByIndex(1).IsDirectory
						&& StringsEqual(this.compilationLayout.GetRootItemByIndex(1).NameDefinedByUser, StringTable.Get(4104)))
					|| (this.compilationLayout.GetRootItemByIndex(1).IsDirectory
						&& StringsEqual(this.compilationLayout.GetRootItemByIndex(1).NameDefinedByUser, StringTable.Get(4124))
						&& this.compilationLayout.GetRootItemByIndex(0).IsDirectory
						&& StringsEqual(this.compilationLayout.GetRootItemByIndex(0).NameDefinedByUser, StringTable.Get(4144)));
			}
			if (closeMedia)
			{
				inputParamsToBurnFiles.CloseMedia = true;
				inputParamsToBurnFiles.ContinueMultiSession = false;
			}
			else
			{
				// Otherwise FinalizeDisc sets the two flags as opposites: true closes the disc,
				// and false leaves it open for another session.
				inputParamsToBurnFiles.CloseMedia = this.GetProvider().getBool(Main.PN.FinalizeDisc.ToString());
				inputParamsToBurnFiles.ContinueMultiSession = !this.GetProvider().getBool(Main.PN.FinalizeDisc.ToString());
			}
			inputParamsToBurnFiles.TempDirectoryForStashFiles = this.GetProvider().getString(Main.PN.TempDirectory.ToString());
			return inputParamsToBurnFiles;
		}
	}
}
