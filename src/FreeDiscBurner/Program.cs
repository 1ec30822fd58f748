namespace FreeDiscBurner
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using AlnoZa.AppFx;
    using AlnoZa.BurnUtils;
    using AlnoZa.DialogForms;
    using AlnoZa.DiscBurnerApi;
    using AlnoZa.DiscBurnerApi.DiscProperties;
    using AlnoZa.Resources;
    using AlnoZa.Utils;
    using Microsoft.Win32.SafeHandles;

    public partial class Main : DvsMain
    {
        /// <summary>
        /// Each helper here takes object and casts it; an argument of another type throws
        /// InvalidCastException.
        /// </summary>
        internal static object GetListItemsEnumerator(
          object e
        ) =>
                ((ListView.ListViewItemCollection)e).GetEnumerator();

        /// <summary>
        /// Clipboard access needs an STA thread; calling it from a worker thread throws.
        /// </summary>
        internal static bool ClipboardHasFileDropList() =>
                Clipboard.ContainsFileDropList();

        internal static object GetClipboardFileDropList() =>
                Clipboard.GetFileDropList();

        internal static object GetStringCollectionEnumerator(
          object e
        ) =>
                ((StringCollection)e)
              .GetEnumerator();

        /// <summary>
        /// Valid only after MoveStringEnumeratorNext has returned true; before that or past the
        /// end, Current throws.
        /// </summary>
        internal static object GetStringEnumeratorCurrent(
          object e
        ) =>
                ((StringEnumerator)e).Current;

        internal static bool MoveStringEnumeratorNext(
          object e
        ) =>
                ((StringEnumerator)e).MoveNext();

        /// <summary>
        /// An existing directory is not an error: its DirectoryInfo is returned and nothing is
        /// changed.
        /// </summary>
        internal static object CreateDirectory(
          object e
        ) =>
                Directory.CreateDirectory(
              (string)e
            );

        internal static object GetNewFolderText() =>
                CommonData.NewFolder;

        internal static int GetStringLength(
          object e
        ) =>
                ((string)e).Length;

        /// <summary>
        /// o must be in 0..Length-1, else IndexOutOfRangeException; a null string throws
        /// NullReferenceException.
        /// </summary>
        internal static char GetCharAt(
          object e,
          int o
        ) =>
                ((string)e)[o];

        /// <summary>
        /// Each call needs a matching EndListViewUpdate, or the list stops repainting; calls nest
        /// and drawing resumes only when the count is back to zero.
        /// </summary>
        internal static void BeginListViewUpdate(
          object e
        ) =>
                ((ListView)e).BeginUpdate();

        /// <summary>
        /// Changing selection raises the list's selection events.
        /// </summary>
        internal static void SetListItemSelected(
          object e,
          bool o
        ) =>
                ((ListViewItem)e)
              .Selected = o;

        internal static void EndListViewUpdate(
          object e
        ) =>
                ((ListView)e).EndUpdate();

        /// <summary>
        /// Takes the item collection, not the ListView itself.
        /// </summary>
        internal static void ClearListItems(
          object e
        ) =>
                ((ListView.ListViewItemCollection)e)
              .Clear();

        /// <summary>
        /// For a path that does not exist this returns a fixed placeholder time instead of
        /// throwing.
        /// </summary>
        internal static DateTime GetFileLastWriteTime(
          object e
        ) =>
                File.GetLastWriteTime(
              (string)e
            );

        internal static void SetListItemTag(
          object e,
          object o
        ) =>
                ((ListViewItem)e).Tag = o;

        internal static int GetMediaItemCount(
          object e
        ) =>
                ((ICollection<MediaItem.IMediaItem>)e)
              .Count;

        internal static void SetListItemForeColor(
          object e,
          Color o
        ) =>
                ((ListViewItem)e)
              .ForeColor = o;

        internal static object GetComboBoxItems(
          object e
        ) =>
                ((ComboBox)e).Items;

        /// <summary>
        /// Takes the Items collection from GetComboBoxItems, not the ComboBox.
        /// </summary>
        internal static void ClearComboBoxItems(
          object e
        ) =>
                ((ComboBox.ObjectCollection)e)
              .Clear();

        internal static int GetBurnerInfoCount(
          object e
        ) =>
                ((List<DeviceScan.DeviceBurnInfo>)e)
              .Count;

        internal static object GetWantSolutionText() =>
                CommonData.WantSolution;

        internal static object GetConfirmText() =>
                CommonData.Confirm;

        /// <summary>
        /// The returned StartInfo is the process's own instance, so changes to it apply to the next
        /// Start.
        /// </summary>
        internal static object GetProcessStartInfo(
          object e
        ) =>
                ((Process)e).StartInfo;

        internal static void SetStartInfoFileName(
          object e,
          object o
        ) =>
                ((ProcessStartInfo)e)
              .FileName = (string)o;

        /// <summary>
        /// Start returns false, without throwing, when an existing process resource is reused
        /// instead of a new one being started. It throws if FileName is empty or the file cannot be
        /// started.
        /// </summary>
        internal static bool StartProcess(
          object e
        ) =>
                ((Process)e).Start();

        /// <summary>
        /// Blocks the calling thread for e milliseconds; on the UI thread the window stops
        /// repainting meanwhile. -1 waits forever and other negative values throw.
        /// </summary>
        internal static void SleepThread(
          int e
        ) =>
                Thread.Sleep(e);

        /// <summary>
        /// Ends the process with this exit code at once; the form's FormClosing handlers do not
        /// run.
        /// </summary>
        internal static void ExitEnvironment(
          int e
        ) =>
                Environment.Exit(
              e
            );

        /// <summary>
        /// Returns the zero-based index of the new item: the first item added to an empty list
        /// gives 0.
        /// </summary>
        internal static int AddComboBoxItem(
          object e,
          object o
        ) =>
                ((ComboBox.ObjectCollection)e)
              .Add(o);

        internal static void ClearBurnActions(
          object e
        ) =>
                ((List<BurnAction>)e).Clear();

        internal static int GetWriteSpeedCount(
          object e
        ) =>
                ((ICollection<DiscWriteSpeedInfo>)e)
              .Count;

        /// <summary>
        /// UserState is null when the report carried no state.
        /// </summary>
        internal static object GetProgressUserState(
          object e
        ) =>
                ((ProgressChangedEventArgs)e).UserState;

        /// <summary>
        /// The value is passed through as reported, with no clamping to 0..100.
        /// </summary>
        internal static int GetProgressPercentage(
          object e
        ) =>
                ((ProgressChangedEventArgs)e)
              .ProgressPercentage;

        internal static object GetCancelledText() =>
                CommonData.Cancelled;

        /// <summary>
        /// Size of the instance's unmanaged layout; a type that cannot be marshalled throws
        /// ArgumentException, and null throws.
        /// </summary>
        internal static int GetMarshalSize(
          object e
        ) =>
                Marshal.SizeOf(e);

        /// <summary>
        /// Icon.FromHandle does not take ownership of the native icon, so disposing the result
        /// leaves the handle alive and the handle must outlive the Icon.
        /// </summary>
        internal static object GetIconFromHandle(
          IntPtr e
        ) =>
                Icon.FromHandle(e);

        /// <summary>
        /// The clone is a separate Icon object, so disposing one does not dispose the other.
        /// </summary>
        internal static object CloneIcon(
          object e
        ) =>
                ((Icon)e).Clone();

        /// <summary>
        /// System colours follow the user's Windows colour scheme.
        /// </summary>
        internal static Color GetWindowTextColor() =>
                SystemColors.WindowText;

        internal static object GetDragAndDropFilesHereText() =>
                CommonData.DragAndDropFilesHere;

        internal static Color GetRedColor() =>
                Color.Red;

        internal static void SetControlForeColor(
          object e,
          Color o
        ) =>
                ((Control)e).ForeColor = o;

        internal static int GetControlWidth(
          object e
        ) =>
                ((Control)e).Width;

        internal static void SetControlBackColor(
          object e,
          Color o
        ) =>
                ((Control)e).BackColor = o;

        internal static Color GetWhiteColor() =>
                Color.White;

        internal static void SetControlWidth(
          object e,
          int o
        ) =>
                ((Control)e).Width = o;

        internal static int GetControlLeft(
          object e
        ) =>
                ((Control)e).Left;

        /// <summary>
        /// Right is Left + Width: Left 10 and Width 100 give 110.
        /// </summary>
        internal static int GetControlRight(
          object e
        ) =>
                ((Control)e).Right;

        internal static int GetControlTop(
          object e
        ) =>
                ((Control)e).Top;

        /// <summary>
        /// Bottom is Top + Height: Top 20 and Height 30 give 50.
        /// </summary>
        internal static int GetControlBottom(
          object e
        ) =>
                ((Control)e).Bottom;

        internal static void SetControlLocation(
          object e,
          Point o
        ) =>
                ((Control)e).Location = o;

        /// <summary>
        /// A null argument throws NullReferenceException.
        /// </summary>
        internal static Type GetObjectType(
          object e
        ) =>
                e.GetType();

        internal static void SetColumnHeaderText(
          object e,
          object o
        ) =>
                ((ColumnHeader)e)
              .Text = (string)o;

        internal static void BringControlToFront(
          object e
        ) =>
                ((Control)e)
              .BringToFront();

        internal static object GetSpecialFolderPath(
          Environment.SpecialFolder e
        ) =>
                Environment.GetFolderPath(
              e
            );

        internal static object GetImageListImages(
          object e
        ) =>
                ((ImageList)e).Images;

        internal static void AddIconToImages(
          object e,
          object o
        ) =>
                ((ImageList.ImageCollection)e)
              .Add((Icon)o);

        internal static bool AreImagesEmpty(
          object e
        ) =>
                ((ImageList.ImageCollection)e)
              .Empty;

        /// <summary>
        /// Returns the last extension with its dot: "a.tar.gz" gives ".gz", a name without one
        /// gives an empty string, and null gives null.
        /// </summary>
        internal static object GetPathExtension(
          object e
        ) =>
                Path.GetExtension(
              (string)e
            );

        internal static int GetImagesCount(
          object e
        ) =>
                ((ImageList.ImageCollection)e)
              .Count;

        /// <summary>
        /// Image keys are matched ignoring case, so ".ISO" and ".iso" find the same image.
        /// </summary>
        internal static bool ImagesContainKey(
          object e,
          object o
        ) =>
                ((ImageList.ImageCollection)e)
              .ContainsKey((string)o);

        internal static void AddKeyedIconToImages(
          object e,
          object o,
          object u
        ) =>
                ((ImageList.ImageCollection)e)
              .Add((string)o,
                (Icon)u);

        /// <summary>
        /// Returns -1 when no image has this key.
        /// </summary>
        internal static int GetImageIndexOfKey(
          object e,
          object o
        ) =>
                ((ImageList.ImageCollection)e)
              .IndexOfKey(
              (string)o);

        internal static DateTime GetNow() =>
                DateTime.Now;

        /// <summary>
        /// Layout stays suspended until a matching ResumeLayout; calls nest.
        /// </summary>
        internal static void SuspendControlLayout(
          object e
        ) =>
                ((Control)e)
              .SuspendLayout();

        /// <summary>
        /// Must be paired with EndInit before the component is used.
        /// </summary>
        internal static void BeginComponentInit(
          object e
        ) =>
                ((ISupportInitialize)e).BeginInit();

        internal static void SuspendFormLayout(
          object e
        ) =>
                ((Control)e)
              .SuspendLayout();

        /// <summary>
        /// Looks up resources named after u for the current UI culture: u "x" sets Text from
        /// "x.Text", Location from "x.Location" and so on.
        /// </summary>
        internal static void ApplyComponentResources(
          object e,
          object o,
          object u
        ) =>
                ((ComponentResourceManager)
                  e)
              .ApplyResources(o,
                (string)u);

        internal static void SetControlName(
          object e,
          object o
        ) =>
                ((Control)e).Name = (string)o;

        internal static void SetUseVisualStyleBackColor(
          object e,
          bool o
        ) =>
                ((ButtonBase)e)
              .UseVisualStyleBackColor = o;

        /// <summary>
        /// Each of these Add…Handler helpers needs a delegate of exactly the event's type, or the
        /// cast throws; adding the same handler twice makes it run twice, and null adds nothing.
        /// </summary>
        internal static void AddControlClickHandler(
          object e,
          object o
        ) =>
                ((Control)e).Click +=
              (
                EventHandler)o;

        internal static object GetControlControls(
          object e
        ) =>
                ((Control)e).Controls;

        internal static void AddControlToCollection(
          object e,
          object o
        ) =>
                ((Control.ControlCollection)e)
              .Add((Control)o);

        internal static Color GetTransparentColor() =>
                Color.Transparent;

        /// <summary>
        /// Size.Empty means no maximum; a width or height of 0 leaves that side unlimited.
        /// </summary>
        internal static void SetControlMaximumSize(
          object e,
          Size o
        ) =>
                ((Control)e)
              .MaximumSize = o;

        /// <summary>
        /// Each part must be 0..255, else ArgumentException; alpha is always 255, so the colour is
        /// opaque.
        /// </summary>
        internal static Color ColorFromRgb(
          int e,
          int o,
          int u
        ) =>
                Color.FromArgb(e, o, u);

        internal static void SetPanelBorderStyle(
          object e,
          BorderStyle o
        ) =>
                ((Panel)e).BorderStyle = o;

        /// <summary>
        /// Size.Empty means no minimum.
        /// </summary>
        internal static void SetControlMinimumSize(
          object e,
          Size o
        ) =>
                ((Control)e)
              .MinimumSize = o;

        internal static Color GetMaroonColor() =>
                Color.Maroon;

        internal static void SetPictureBoxTabStop(
          object e,
          bool o
        ) =>
                ((PictureBox)e)
              .TabStop = o;

        internal static Color GetControlTextColor() =>
                SystemColors.ControlText;

        internal static Color GetSteelBlueColor() =>
                Color.SteelBlue;

        internal static Color GetWindowColor() =>
                SystemColors.Window;

        internal static void SetPictureBoxBorderStyle(
          object e,
          BorderStyle o
        ) =>
                ((PictureBox)e).BorderStyle = o;

        /// <summary>
        /// A null array throws ArgumentNullException.
        /// </summary>
        internal static void AddColumnHeaders(
          object e,
          object o
        ) =>
                ((ListView.ColumnHeaderCollection)
                  e)
              .AddRange(
              (ColumnHeader[])o);

        /// <summary>
        /// Passing null removes the control's context menu.
        /// </summary>
        internal static void SetControlContextMenuStrip(
          object e,
          object o
        ) =>
                ((Control)e).ContextMenuStrip = (ContextMenuStrip)o;

        internal static void SetListViewFullRowSelect(
          object e,
          bool o
        ) =>
                ((ListView)e).FullRowSelect = o;

        /// <summary>
        /// This list supplies item icons in every view except LargeIcon.
        /// </summary>
        internal static void SetListViewSmallImageList(
          object e,
          object o
        ) =>
                ((ListView)e).SmallImageList = (ImageList)o;

        internal static void SetListViewCompatibleStateImageBehavior(
          object e,
          bool o
        ) =>
                ((ListView)e).UseCompatibleStateImageBehavior = o;

        internal static void SetListViewView(
          object e,
          View o
        ) =>
                ((ListView)e).View = o;

        internal static void AddListViewColumnClickHandler(
          object e,
          object o
        ) =>
                ((ListView)e).ColumnClick +=
              (
                ColumnClickEventHandler)o;

        internal static void AddDragDropHandler(
          object e,
          object o
        ) =>
                ((Control)e).DragDrop +=
              (
                DragEventHandler)o;

        internal static void AddDragEnterHandler(
          object e,
          object o
        ) =>
                ((Control)e).DragEnter +=
              (
                DragEventHandler)o;

        internal static void AddDoubleClickHandler(
          object e,
          object o
        ) =>
                ((Control)e).DoubleClick +=
              (
                EventHandler)o;

        internal static void AddKeyPressHandler(
          object e,
          object o
        ) =>
                ((Control)e).KeyPress +=
              (
                KeyPressEventHandler)o;

        internal static object GetToolStripItems(
          object e
        ) =>
                ((ToolStrip)e).Items;

        internal static void AddToolStripItems(
          object e,
          object o
        ) =>
                ((ToolStripItemCollection)
                  e)
              .AddRange(
              (ToolStripItem[])o);

        /// <summary>
        /// e must be the drop-down itself, not the item owning it; a handler setting Cancel keeps
        /// it closed.
        /// </summary>
        internal static void AddDropDownOpeningHandler(
          object e,
          object o
        ) =>
                ((ToolStripDropDown)e)
              .Opening +=
              (
                System.ComponentModel
                  .CancelEventHandler)o;

        internal static void SetToolStripItemName(
          object e,
          object o
        ) =>
                ((ToolStripItem)e).Name = (string)o;

        internal static void AddToolStripItemClickHandler(
          object e,
          object o
        ) =>
                ((ToolStripItem)e)
              .Click +=
              (
                EventHandler)o;

        internal static object GetDropDownItems(
          object e
        ) =>
                ((ToolStripDropDownItem)e)
              .DropDownItems;

        internal static void SetImageListColorDepth(
          object e,
          ColorDepth o
        ) =>
                ((ImageList)e).ColorDepth = o;

        internal static void SetImageListTransparentColor(
          object e,
          Color o
        ) =>
                ((ImageList)e)
              .TransparentColor = o;

        internal static void SetComboBoxDropDownStyle(
          object e,
          ComboBoxStyle o
        ) =>
                ((ComboBox)e).DropDownStyle = o;

        internal static void SetFormattingEnabled(
          object e,
          bool o
        ) =>
                ((ListControl)e)
              .FormattingEnabled = o;

        internal static Color GetControlDarkColor() =>
                SystemColors.ControlDark;

        internal static void SetAutoScaleMode(
          object e,
          AutoScaleMode o
        ) =>
                ((ContainerControl)e)
              .AutoScaleMode = o;

        internal static object GetFormControls(
          object e
        ) =>
                ((Control)e).Controls;

        internal static void SetFormName(
          object e,
          object o
        ) =>
                ((Control)e).Name = (string)o;

        internal static void AddFormClosingHandler(
          object e,
          object o
        ) =>
                ((Form)e).FormClosing +=
              (
                FormClosingEventHandler)o;

        internal static void AddFormLoadHandler(
          object e,
          object o
        ) =>
                ((Form)e).Load += (EventHandler)o;

        internal static object imcACDh32L8BMSKlSHC(
          object e,
          object o
        ) =>
                MessageBox.Show((string)e, (string)o);

        internal static object zKIJ29h8WymbHwU71Gj() =>
                StringResources.DiscBurnerAppTitle;

        internal static object o3yRJ0hGN8s2L72D0Ah() =>
                StringResources.DiscBurnerAppTitle;

        internal static object e3cwG7hBqaj6vGQMZVH() =>
                StringResources.DiscBurnerAppTitle;

        internal static object wlCRuShNUDIqw8n0DZ1() =>
                StringResources.DiscBurnerAppTitle;

        internal static object saVfTNhrDxIWMyyU6fO() =>
                StringResources.NotEnoughSpaceOnDisc;

        internal static object n6u8hhhYeFu7P3kEf50() =>
                StringResources.NoFilesToBurn;

        internal static object E3dbJyhxTdtkTQhh0NB(
          object e,
          object o,
          object u
        ) =>
                string.Concat(e, o, u);

        internal static object SUormthHsAKNdU5nIFy(
          object e
        ) =>
                string.Concat((string[])e);

        internal static object mHTXKqhe9j7mnTO0n7n(
          object e
        ) =>
                Path.GetPathRoot((string)e);

        internal static long lecY9JhFHQt3Sc59Foi(
          object e
        ) =>
                ((DriveInfo)e).AvailableFreeSpace;

        internal static DialogResult ToD6ZHhXnbNkPYLAk3I(
          object e,
          object o,
          MessageBoxButtons u,
          MessageBoxIcon v
        ) =>
                MessageBox.Show((string)e, (string)o, u, v);

        internal static bool pCZq3IhLJCvB6jKtZJ3(
          object e
        ) =>
                string.IsNullOrEmpty((string)e);

        internal static long KdK3Tgh95QKBI1NihCo(
          object e
        ) =>
                ((FileInfo)e).Length;

        internal static int rbcT2mhONokaBgTnwDZ(
          object e
        ) =>
                ((List<AlnoZa.DiscBurnerApi.Defs.BurnFileSystemType>)e)
              .Count;

        internal static bool BP1fkIhbMTs9FNkCpjI(
          object e,
          object o
        ) =>
                (string)e == (string)o;
    }
}
