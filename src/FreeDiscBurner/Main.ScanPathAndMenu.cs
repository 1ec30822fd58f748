/*
 * Fills the content list view with compilation entries and handles several menu actions. ScanPath
 * rebuilds the list only when imagePath is empty. At the top level it shows greyed m_GarbageLayout
 * entries followed by the compilation's root items. Inside a folder it shows a ".." row plus that
 * folder's sub-items. Each row keeps its media item in Tag. The other methods switch culture,
 * resync the recorder combo after options change, and start an update check.
 */
using AlnoZa.AppFx;
using AlnoZa.DiscBurnerApi;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AlnoZa.Utils;
using AlnoZa.DialogForms;
using AlnoZa.BurnUtils;

namespace FreeDiscBurner
{
	public partial class Main : DvsMain
	{
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void ScanPath(String strScannedPath)
		{
			// When imagePath is non-empty the list keeps its current rows and only btnRemove is
			// changed at the end.
			if (imagePath == "")
			{
				contentList.Items.Clear();
				btnRemove.Enabled = false;
				if (strScannedPath != "")
				{
					// The ".." row gets the icon for an empty path and starts selected and
					// focused, so keyboard navigation begins there.
					ListViewItem lvi_up = contentList.Items.Add("..");
					lvi_up.ImageIndex = GetIconIndex("");
					lvi_up.Selected = true;
					lvi_up.Focused = true;
					// The item found for strScannedPath supplies the rows through its SubItems.
					MediaItem.IMediaItem item = compilationLayout.SearchAnyItem(strScannedPath, true);
					for(int index=0; index < item.SubItems.Length; index++)
					{
						ListViewItem lvi_sub = contentList.Items.Add(item.SubItems[index].NameDefinedByUser);
						lvi_sub.ImageIndex = GetIconIndex(item.SubItems[index].Path);
						// Columns follow the order last-write time, file type, then size on disc;
						// Tag keeps the media item for later handlers.
						lvi_sub.SubItems.Add(File.GetLastWriteTime(item.SubItems[index].Path).ToString());
						lvi_sub.SubItems.Add(GetFileType(item.SubItems[index].Path));
						lvi_sub.SubItems.Add(Functions.ConvertBytesToStringWithSpace(item.SubItems[index].SizeOnDisc));
						lvi_sub.Tag = item.SubItems[index];
					}
				}
				else
				{
					// Garbage entries are listed first, in grey text, ahead of the compilation
					// roots.
					for(int index=0; index < m_GarbageLayout.GetRootItemCount(); index++)
					{
						ListViewItem lvi_fail = contentList.Items.Add(m_GarbageLayout.GetRootItemByIndex(index).DisplayName);
						lvi_fail.ForeColor = SystemColors.GrayText;
						lvi_fail.ImageIndex = GetIconIndex(m_GarbageLayout.GetRootItemByIndex(index).Path);
						lvi_fail.SubItems.Add(File.GetLastWriteTime(m_GarbageLayout.GetRootItemByIndex(index).Path).ToString());
						lvi_fail.SubItems.Add(GetFileType(m_GarbageLayout.GetRootItemByIndex(index).Path));
						lvi_fail.SubItems.Add(Functions.ConvertBytesToStringWithSpace(m_GarbageLayout.GetRootItemByIndex(index).SizeOnDisc));
						lvi_fail.Tag = m_GarbageLayout.GetRootItemByIndex(index);
					}
					for(int index=0; index < compilationLayout.GetRootItemCount(); index++)
					{
						ListViewItem lvi_root = contentList.Items.Add(compilationLayout.GetRootItemByIndex(index).NameDefinedByUser);
						// Roots whose Tag is -1 are greyed in the same way as garbage entries.
						if(compilationLayout.GetRootItemByIndex(index).Tag == -1)
							lvi_root.ForeColor = SystemColors.GrayText;
						lvi_root.ImageIndex = GetIconIndex(compilationLayout.GetRootItemByIndex(index).Path);
						lvi_root.SubItems.Add(File.GetLastWriteTime(compilationLayout.GetRootItemByIndex(index).Path).ToString());
						lvi_root.SubItems.Add(GetFileType(compilationLayout.GetRootItemByIndex(index).Path));
						lvi_root.SubItems.Add(Functions.ConvertBytesToStringWithSpace(compilationLayout.GetRootItemByIndex(index).SizeOnDisc));
						lvi_root.Tag = compilationLayout.GetRootItemByIndex(index);
						// Only the first compilation root is selected; with zero roots nothing is
						// selected.
						if(index == 0)
						{
							lvi_root.Selected = true;
							lvi_root.Focused = true;
						}
					}
				}
			}
			// Runs after either branch, and also when imagePath is set.
			btnRemove.Enabled = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ChangeCulture(String cultureName)
		{
			if (DvsMain.Log.IsInfoEnabled) DvsMain.Log.Info("ChangeCulture");
			// The current culture is written before the new one is applied to everything.
			locMgr.WriteCurrentCulture();
            locMgr.ApplyCultureForAll(cultureName);
            if (DvsMain.Log.IsInfoEnabled) DvsMain.Log.Info("ChangeCulture: after ChangeCulture/XXX");
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowToolStripMenuItem0Click(object sender, EventArgs e)
        {
            if (DvsMain.Log.IsInfoEnabled) DvsMain.Log.Info("ShowToolStripMenuItem0Click");
            if (recorderChangedInOptions)
            {
                // The handler is detached so that setting SelectedIndex here does not fire it. It
                // is reattached after the stored index is read, with a default of 0.
                cmbRecorders.SelectedIndexChanged -= new EventHandler(_cmbRecorders_SelectedIndexChanged);
                cmbRecorders.SelectedIndex = GetProvider().Get(PN.RecorderIndex.ToString(), 0);
                cmbRecorders.SelectedIndexChanged += new EventHandler(_cmbRecorders_SelectedIndexChanged);
                UpdateBurnActions(false);
            }
            if (DvsMain.Log.IsInfoEnabled) DvsMain.Log.Info("ShowToolStripMenuItem0Click: ");
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckForUpdateMenuItemClick(object sender, EventArgs e)
        {
            if (DvsMain.Log.IsInfoEnabled) DvsMain.Log.Info("CheckForUpdateMenuItemClick");
            updateChecker.checkForUpdate(false, false);
            if (DvsMain.Log.IsInfoEnabled) DvsMain.Log.Info("CheckForUpdateMenuItemClick: done");
        }
	}
}
