/*
 * Wraps single framework calls in static helpers on the Main form class, so that other code in the
 * class can pass Windows Forms controls, collections, strings and process objects around as plain
 * object values. Each helper casts its object arguments to the concrete type it needs, makes one
 * call or property access, and returns any reference result as object, which the caller must cast
 * back. A wrong runtime type fails at the cast with InvalidCastException. A null argument fails at
 * the member access with NullReferenceException, unless the wrapped framework call accepts null
 * itself. Several helpers only work in a set order, such as getting an enumerator, then MoveNext,
 * then Current, or BeginUpdate followed by EndUpdate.
 */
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
        /// Returns the collection's IEnumerator boxed as object, so the caller must cast it to
        /// IEnumerator before calling MoveNext or Current.
        /// </summary>
        internal static object GetListItemsEnumerator(
          object items
        ) =>
                ((ListView.ListViewItemCollection)items).GetEnumerator();

        /// <summary>
        /// Clipboard access needs a single-threaded apartment thread, which Program.Main provides
        /// through STAThread; calling this from a worker thread that is not STA throws
        /// ThreadStateException.
        /// </summary>
        internal static bool ClipboardHasFileDropList() =>
                Clipboard.ContainsFileDropList();

        /// <summary>
        /// The result is a StringCollection of full file paths, and it is empty when the clipboard
        /// holds no file list, so checking ClipboardHasFileDropList first separates an empty list
        /// from no list at all.
        /// </summary>
        internal static object GetClipboardFileDropList() =>
                Clipboard.GetFileDropList();

        /// <summary>
        /// The StringEnumerator returned here is the object that MoveStringEnumeratorNext and
        /// GetStringEnumeratorCurrent expect; it starts before the first element.
        /// </summary>
        internal static object GetStringCollectionEnumerator(
          object collection
        ) =>
                ((StringCollection)collection)
              .GetEnumerator();

        /// <summary>
        /// Valid only after MoveStringEnumeratorNext has returned true; reading Current before the
        /// first MoveNext or after the end throws InvalidOperationException.
        /// </summary>
        internal static object GetStringEnumeratorCurrent(
          object enumerator
        ) =>
                ((StringEnumerator)enumerator).Current;

        /// <summary>
        /// Returns false once the last path has been passed; for a two-path collection the calls
        /// return true, true, then false.
        /// </summary>
        internal static bool MoveStringEnumeratorNext(
          object enumerator
        ) =>
                ((StringEnumerator)enumerator).MoveNext();

        /// <summary>
        /// Creates any missing parent folders along the path, and returns the DirectoryInfo without
        /// error when the folder already exists, so a repeated call is harmless.
        /// </summary>
        internal static object CreateDirectory(
          object path
        ) =>
                Directory.CreateDirectory(
              (string)path
            );

        internal static object GetNewFolderText() =>
                CommonData.NewFolder;

        /// <summary>
        /// A null text passes the cast but then throws NullReferenceException on Length, because
        /// string.Length is not null-tolerant.
        /// </summary>
        internal static int GetStringLength(
          object text
        ) =>
                ((string)text).Length;

        /// <summary>
        /// index must be in 0..Length-1, else IndexOutOfRangeException; a null string throws
        /// NullReferenceException.
        /// </summary>
        internal static char GetCharAt(
          object text,
          int index
        ) =>
                ((string)text)[index];

        /// <summary>
        /// Suspends repainting until the matching EndListViewUpdate; the calls count up and down,
        /// so each Begin needs exactly one End or the list stays frozen.
        /// </summary>
        internal static void BeginListViewUpdate(
          object listView
        ) =>
                ((ListView)listView).BeginUpdate();

        internal static void SetListItemSelected(
          object item,
          bool selected
        ) =>
                ((ListViewItem)item)
              .Selected = selected;

        /// <summary>
        /// Closes one BeginListViewUpdate; the list repaints once here instead of once for each
        /// item changed in between.
        /// </summary>
        internal static void EndListViewUpdate(
          object listView
        ) =>
                ((ListView)listView).EndUpdate();

        internal static void ClearListItems(
          object items
        ) =>
                ((ListView.ListViewItemCollection)items)
              .Clear();

        /// <summary>
        /// Returns local time; for a path that does not exist the framework returns a fixed
        /// earliest file time instead of throwing, so callers cannot rely on an exception to detect
        /// a missing file.
        /// </summary>
        internal static DateTime GetFileLastWriteTime(
          object path
        ) =>
                File.GetLastWriteTime(
              (string)path
            );

        internal static void SetListItemTag(
          object item,
          object tag
        ) =>
                ((ListViewItem)item).Tag = tag;

        /// <summary>
        /// Casts through the ICollection&lt;MediaItem.IMediaItem&gt; interface, so any list or set
        /// of media items works, but a collection of another element type throws
        /// InvalidCastException.
        /// </summary>
        internal static int GetMediaItemCount(
          object items
        ) =>
                ((ICollection<MediaItem.IMediaItem>)items)
              .Count;

        internal static void SetListItemForeColor(
          object item,
          Color color
        ) =>
                ((ListViewItem)item)
              .ForeColor = color;

        /// <summary>
        /// Returns the live ComboBox.ObjectCollection, which is the object ClearComboBoxItems and
        /// AddComboBoxItem expect as their items argument.
        /// </summary>
        internal static object GetComboBoxItems(
          object comboBox
        ) =>
                ((ComboBox)comboBox).Items;

        internal static void ClearComboBoxItems(
          object items
        ) =>
                ((ComboBox.ObjectCollection)items)
              .Clear();

        internal static int GetBurnerInfoCount(
          object list
        ) =>
                ((List<DeviceScan.DeviceBurnInfo>)list)
              .Count;

        internal static object GetWantSolutionText() =>
                CommonData.WantSolution;

        internal static object GetConfirmText() =>
                CommonData.Confirm;

        /// <summary>
        /// Returns the process's own ProcessStartInfo, so SetStartInfoFileName changes the settings
        /// that StartProcess later uses; set the file name before starting.
        /// </summary>
        internal static object GetProcessStartInfo(
          object process
        ) =>
                ((Process)process).StartInfo;

        internal static void SetStartInfoFileName(
          object startInfo,
          object fileName
        ) =>
                ((ProcessStartInfo)startInfo)
              .FileName = (string)fileName;

        /// <summary>
        /// Returns true when a new process was started, and false when the shell reused an existing
        /// one; starting with no file name set throws InvalidOperationException.
        /// </summary>
        internal static bool StartProcess(
          object process
        ) =>
                ((Process)process).Start();

        /// <summary>
        /// Blocks the calling thread for the given milliseconds; on the UI thread the window stops
        /// repainting meanwhile. -1 waits forever and other negative values throw.
        /// </summary>
        internal static void SleepThread(
          int milliseconds
        ) =>
                Thread.Sleep(milliseconds);

        /// <summary>
        /// Ends the whole process with the given exit code and does not return to the caller, so
        /// any code after the call never runs.
        /// </summary>
        internal static void ExitEnvironment(
          int exitCode
        ) =>
                Environment.Exit(
              exitCode
            );

        /// <summary>
        /// Returns the zero-based index where the item landed; with an unsorted list of three items
        /// this returns 3. A null item throws ArgumentNullException.
        /// </summary>
        internal static int AddComboBoxItem(
          object items,
          object item
        ) =>
                ((ComboBox.ObjectCollection)items)
              .Add(item);

        internal static void ClearBurnActions(
          object actions
        ) =>
                ((List<BurnAction>)actions).Clear();

        internal static int GetWriteSpeedCount(
          object speeds
        ) =>
                ((ICollection<DiscWriteSpeedInfo>)speeds)
              .Count;

        /// <summary>
        /// Yields whatever object was passed as user state when progress was reported, or null if
        /// none was given; the caller must know its type.
        /// </summary>
        internal static object GetProgressUserState(
          object args
        ) =>
                ((ProgressChangedEventArgs)args).UserState;

        /// <summary>
        /// Returns the percentage as reported, with no clamping to 0..100.
        /// </summary>
        internal static int GetProgressPercentage(
          object args
        ) =>
                ((ProgressChangedEventArgs)args)
              .ProgressPercentage;

        internal static object GetCancelledText() =>
                CommonData.Cancelled;

        /// <summary>
        /// Gives the unmanaged size in bytes of a boxed struct or a class with explicit or
        /// sequential layout; a null argument throws ArgumentNullException and a type with no
        /// layout throws ArgumentException.
        /// </summary>
        internal static int GetMarshalSize(
          object structure
        ) =>
                Marshal.SizeOf(structure);

        /// <summary>
        /// The icon wraps the native handle without owning it, so disposing the Icon does not
        /// destroy the handle and the handle must outlive the icon.
        /// </summary>
        internal static object GetIconFromHandle(
          IntPtr handle
        ) =>
                Icon.FromHandle(handle);

        /// <summary>
        /// Returns the duplicate from Icon.Clone boxed as object; the argument must be an Icon, not
        /// only an Image.
        /// </summary>
        internal static object CloneIcon(
          object icon
        ) =>
                ((Icon)icon).Clone();

        internal static Color GetWindowTextColor() =>
                SystemColors.WindowText;

        internal static object GetDragAndDropFilesHereText() =>
                CommonData.DragAndDropFilesHere;

        internal static Color GetRedColor() =>
                Color.Red;

        internal static void SetControlForeColor(
          object control,
          Color color
        ) =>
                ((Control)control).ForeColor = color;

        /// <summary>
        /// Width in pixels; SetControlWidth changes it while the left edge stays fixed, so Right
        /// moves.
        /// </summary>
        internal static int GetControlWidth(
          object control
        ) =>
                ((Control)control).Width;

        internal static void SetControlBackColor(
          object control,
          Color color
        ) =>
                ((Control)control).BackColor = color;

        internal static Color GetWhiteColor() =>
                Color.White;

        internal static void SetControlWidth(
          object control,
          int width
        ) =>
                ((Control)control).Width = width;

        internal static int GetControlLeft(
          object control
        ) =>
                ((Control)control).Left;

        /// <summary>
        /// Right equals Left plus Width in the parent's client coordinates; a control at Left 10
        /// with Width 80 reports 90.
        /// </summary>
        internal static int GetControlRight(
          object control
        ) =>
                ((Control)control).Right;

        internal static int GetControlTop(
          object control
        ) =>
                ((Control)control).Top;

        /// <summary>
        /// Bottom equals Top plus Height, so it can place a control directly below this one.
        /// </summary>
        internal static int GetControlBottom(
          object control
        ) =>
                ((Control)control).Bottom;

        /// <summary>
        /// Moves the control so its top-left corner sits at the given point in parent client
        /// coordinates; width and height stay unchanged.
        /// </summary>
        internal static void SetControlLocation(
          object control,
          Point location
        ) =>
                ((Control)control).Location = location;

        /// <summary>
        /// Gets the runtime type, not the declared type; a null instance throws
        /// NullReferenceException.
        /// </summary>
        internal static Type GetObjectType(
          object instance
        ) =>
                instance.GetType();

        internal static void SetColumnHeaderText(
          object header,
          object text
        ) =>
                ((ColumnHeader)header)
              .Text = (string)text;

        internal static void BringControlToFront(
          object control
        ) =>
                ((Control)control)
              .BringToFront();

        /// <summary>
        /// Returns the folder path as a string boxed as object; the folder value selects a
        /// well-known location of the current user or the machine.
        /// </summary>
        internal static object GetSpecialFolderPath(
          Environment.SpecialFolder folder
        ) =>
                Environment.GetFolderPath(
              folder
            );

        internal static object GetImageListImages(
          object imageList
        ) =>
                ((ImageList)imageList).Images;

        /// <summary>
        /// Adds without a key, so the icon can later be found only by index and not through
        /// ImagesContainKey.
        /// </summary>
        internal static void AddIconToImages(
          object images,
          object icon
        ) =>
                ((ImageList.ImageCollection)images)
              .Add((Icon)icon);

        /// <summary>
        /// True exactly when the collection holds no images, the same as GetImagesCount returning
        /// zero.
        /// </summary>
        internal static bool AreImagesEmpty(
          object images
        ) =>
                ((ImageList.ImageCollection)images)
              .Empty;

        /// <summary>
        /// The extension includes its leading period, so "disc.iso" gives ".iso"; a path without an
        /// extension gives an empty string and a null path gives null.
        /// </summary>
        internal static object GetPathExtension(
          object path
        ) =>
                Path.GetExtension(
              (string)path
            );

        internal static int GetImagesCount(
          object images
        ) =>
                ((ImageList.ImageCollection)images)
              .Count;

        /// <summary>
        /// Key comparison in ImageList.ImageCollection ignores case, so ".ISO" and ".iso" count as
        /// the same key; checking here before AddKeyedIconToImages avoids adding an icon twice
        /// under one key.
        /// </summary>
        internal static bool ImagesContainKey(
          object images,
          object key
        ) =>
                ((ImageList.ImageCollection)images)
              .ContainsKey((string)key);

        /// <summary>
        /// Adds the icon under the key; the list turns the icon into a bitmap at its own size and
        /// color depth.
        /// </summary>
        internal static void AddKeyedIconToImages(
          object images,
          object key,
          object icon
        ) =>
                ((ImageList.ImageCollection)images)
              .Add((string)key,
                (Icon)icon);

        /// <summary>
        /// Returns -1 when the key is absent; the comparison ignores case, as in ImagesContainKey.
        /// </summary>
        internal static int GetImageIndexOfKey(
          object images,
          object key
        ) =>
                ((ImageList.ImageCollection)images)
              .IndexOfKey(
              (string)key);

        /// <summary>
        /// Local time, not UTC; two readings taken on both sides of a clock change are not directly
        /// comparable.
        /// </summary>
        internal static DateTime GetNow() =>
                DateTime.Now;

        /// <summary>
        /// Layout logic stays deferred until a matching resume call on the same control; calls
        /// nest, so each suspend needs one resume.
        /// </summary>
        internal static void SuspendControlLayout(
          object control
        ) =>
                ((Control)control)
              .SuspendLayout();

        /// <summary>
        /// Marks the component as being initialized, for designer-style setup; the component waits
        /// for the matching EndInit before acting on the settings.
        /// </summary>
        internal static void BeginComponentInit(
          object component
        ) =>
                ((ISupportInitialize)component).BeginInit();

        internal static void SuspendFormLayout(
          object form
        ) =>
                ((Control)form)
              .SuspendLayout();

        /// <summary>
        /// Looks up resources named after name for the current UI culture: name "x" sets Text from
        /// "x.Text", Location from "x.Location" and so on.
        /// </summary>
        internal static void ApplyComponentResources(
          object resources,
          object component,
          object name
        ) =>
                ((ComponentResourceManager)
                  resources)
              .ApplyResources(component,
                (string)name);

        internal static void SetControlName(
          object control,
          object name
        ) =>
                ((Control)control).Name = (string)name;

        internal static void SetUseVisualStyleBackColor(
          object button,
          bool use
        ) =>
                ((ButtonBase)button)
              .UseVisualStyleBackColor = use;

        /// <summary>
        /// The handler must already be an EventHandler; a delegate of another type with the same
        /// signature is not converted and throws InvalidCastException.
        /// </summary>
        internal static void AddControlClickHandler(
          object control,
          object handler
        ) =>
                ((Control)control).Click +=
              (
                EventHandler)handler;

        internal static object GetControlControls(
          object control
        ) =>
                ((Control)control).Controls;

        /// <summary>
        /// Adding a control that already has a parent moves it into this collection and removes it
        /// from the old one.
        /// </summary>
        internal static void AddControlToCollection(
          object controls,
          object control
        ) =>
                ((Control.ControlCollection)controls)
              .Add((Control)control);

        internal static Color GetTransparentColor() =>
                Color.Transparent;

        internal static void SetControlMaximumSize(
          object control,
          Size size
        ) =>
                ((Control)control)
              .MaximumSize = size;

        /// <summary>
        /// Alpha is fixed at 255, so the color is fully opaque; each component must be in 0..255,
        /// else ArgumentOutOfRangeException.
        /// </summary>
        internal static Color ColorFromRgb(
          int red,
          int green,
          int blue
        ) =>
                Color.FromArgb(red, green, blue);

        internal static void SetPanelBorderStyle(
          object panel,
          BorderStyle style
        ) =>
                ((Panel)panel).BorderStyle = style;

        internal static void SetControlMinimumSize(
          object control,
          Size size
        ) =>
                ((Control)control)
              .MinimumSize = size;

        internal static Color GetMaroonColor() =>
                Color.Maroon;

        internal static void SetPictureBoxTabStop(
          object pictureBox,
          bool tabStop
        ) =>
                ((PictureBox)pictureBox)
              .TabStop = tabStop;

        internal static Color GetControlTextColor() =>
                SystemColors.ControlText;

        internal static Color GetSteelBlueColor() =>
                Color.SteelBlue;

        internal static Color GetWindowColor() =>
                SystemColors.Window;

        internal static void SetPictureBoxBorderStyle(
          object pictureBox,
          BorderStyle style
        ) =>
                ((PictureBox)pictureBox).BorderStyle = style;

        /// <summary>
        /// The headers argument must really be a ColumnHeader[]; an object[] holding headers still
        /// fails the array cast.
        /// </summary>
        internal static void AddColumnHeaders(
          object columns,
          object headers
        ) =>
                ((ListView.ColumnHeaderCollection)
                  columns)
              .AddRange(
              (ColumnHeader[])headers);

        internal static void SetControlContextMenuStrip(
          object control,
          object menu
        ) =>
                ((Control)control).ContextMenuStrip = (ContextMenuStrip)menu;

        internal static void SetListViewFullRowSelect(
          object listView,
          bool fullRowSelect
        ) =>
                ((ListView)listView).FullRowSelect = fullRowSelect;

        internal static void SetListViewSmallImageList(
          object listView,
          object imageList
        ) =>
                ((ListView)listView).SmallImageList = (ImageList)imageList;

        internal static void SetListViewCompatibleStateImageBehavior(
          object listView,
          bool compatible
        ) =>
                ((ListView)listView).UseCompatibleStateImageBehavior = compatible;

        internal static void SetListViewView(
          object listView,
          View view
        ) =>
                ((ListView)listView).View = view;

        /// <summary>
        /// Only registers the handler; the ListView does not sort on a column click by itself, so
        /// sorting has to happen in the handler.
        /// </summary>
        internal static void AddListViewColumnClickHandler(
          object listView,
          object handler
        ) =>
                ((ListView)listView).ColumnClick +=
              (
                ColumnClickEventHandler)handler;

        /// <summary>
        /// Drop events arrive only if AllowDrop is true on the control and a DragEnter handler has
        /// set an allowed effect.
        /// </summary>
        internal static void AddDragDropHandler(
          object control,
          object handler
        ) =>
                ((Control)control).DragDrop +=
              (
                DragEventHandler)handler;

        internal static void AddDragEnterHandler(
          object control,
          object handler
        ) =>
                ((Control)control).DragEnter +=
              (
                DragEventHandler)handler;

        internal static void AddDoubleClickHandler(
          object control,
          object handler
        ) =>
                ((Control)control).DoubleClick +=
              (
                EventHandler)handler;

        internal static void AddKeyPressHandler(
          object control,
          object handler
        ) =>
                ((Control)control).KeyPress +=
              (
                KeyPressEventHandler)handler;

        internal static object GetToolStripItems(
          object toolStrip
        ) =>
                ((ToolStrip)toolStrip).Items;

        /// <summary>
        /// As with AddColumnHeaders, newItems must be a ToolStripItem[] at run time; each item is
        /// removed from any strip it was on before.
        /// </summary>
        internal static void AddToolStripItems(
          object items,
          object newItems
        ) =>
                ((ToolStripItemCollection)
                  items)
              .AddRange(
              (ToolStripItem[])newItems);

        /// <summary>
        /// dropDown must be the drop-down itself, not the item owning it; a handler setting Cancel
        /// keeps it closed.
        /// </summary>
        internal static void AddDropDownOpeningHandler(
          object dropDown,
          object handler
        ) =>
                ((ToolStripDropDown)dropDown)
              .Opening +=
              (
                System.ComponentModel
                  .CancelEventHandler)handler;

        internal static void SetToolStripItemName(
          object item,
          object name
        ) =>
                ((ToolStripItem)item).Name = (string)name;

        internal static void AddToolStripItemClickHandler(
          object item,
          object handler
        ) =>
                ((ToolStripItem)item)
              .Click +=
              (
                EventHandler)handler;

        /// <summary>
        /// Returns the items of the item's drop-down menu; the argument must be a
        /// ToolStripDropDownItem such as a menu item, and a plain ToolStripItem throws
        /// InvalidCastException.
        /// </summary>
        internal static object GetDropDownItems(
          object item
        ) =>
                ((ToolStripDropDownItem)item)
              .DropDownItems;

        /// <summary>
        /// Changing the color depth after images were added clears the list in Windows Forms, so
        /// set it before adding any images.
        /// </summary>
        internal static void SetImageListColorDepth(
          object imageList,
          ColorDepth depth
        ) =>
                ((ImageList)imageList).ColorDepth = depth;

        internal static void SetImageListTransparentColor(
          object imageList,
          Color color
        ) =>
                ((ImageList)imageList)
              .TransparentColor = color;

        /// <summary>
        /// DropDownList lets the user only pick existing entries, while DropDown also allows typed
        /// text.
        /// </summary>
        internal static void SetComboBoxDropDownStyle(
          object comboBox,
          ComboBoxStyle style
        ) =>
                ((ComboBox)comboBox).DropDownStyle = style;

        /// <summary>
        /// Applies to ListControl subclasses, such as ComboBox or ListBox; with it on, items are
        /// shown through their format settings.
        /// </summary>
        internal static void SetFormattingEnabled(
          object control,
          bool enabled
        ) =>
                ((ListControl)control)
              .FormattingEnabled = enabled;

        internal static Color GetControlDarkColor() =>
                SystemColors.ControlDark;

        /// <summary>
        /// Needs a ContainerControl such as a Form or UserControl; a plain Panel throws
        /// InvalidCastException.
        /// </summary>
        internal static void SetAutoScaleMode(
          object control,
          AutoScaleMode mode
        ) =>
                ((ContainerControl)control)
              .AutoScaleMode = mode;

        internal static object GetFormControls(
          object form
        ) =>
                ((Control)form).Controls;

        internal static void SetFormName(
          object form,
          object name
        ) =>
                ((Control)form).Name = (string)name;

        internal static void AddFormClosingHandler(
          object form,
          object handler
        ) =>
                ((Form)form).FormClosing +=
              (
                FormClosingEventHandler)handler;

        internal static void AddFormLoadHandler(
          object form,
          object handler
        ) =>
                ((Form)form).Load += (EventHandler)handler;

        /// <summary>
        /// Returns the DialogResult boxed as object; with only an OK button this is OK, or Cancel
        /// when the box is closed another way.
        /// </summary>
        internal static object ShowMessage(
          object text,
          object caption
        ) =>
                MessageBox.Show((string)text, (string)caption);

        internal static object GetAppTitleText() =>
                StringResources.DiscBurnerAppTitle;

        internal static object GetNotEnoughSpaceOnDiscText() =>
                StringResources.NotEnoughSpaceOnDisc;

        internal static object GetNoFilesToBurnText() =>
                StringResources.NoFilesToBurn;

        /// <summary>
        /// string.Concat treats null as empty and calls ToString on anything that is not a string,
        /// so "a", null and "b" give "ab".
        /// </summary>
        internal static object ConcatStrings(
          object first,
          object second,
          object third
        ) =>
                string.Concat(first, second, third);

        /// <summary>
        /// Null elements count as empty, but a null array throws ArgumentNullException; the
        /// argument must be a string[], not an object[].
        /// </summary>
        internal static object ConcatStringArray(
          object parts
        ) =>
                string.Concat((string[])parts);

        /// <summary>
        /// For "C:\\data\\x.iso" this gives "C:\\"; a relative path gives an empty string and a
        /// null path gives null.
        /// </summary>
        internal static object GetPathRoot(
          object path
        ) =>
                Path.GetPathRoot((string)path);

        /// <summary>
        /// Bytes free for the current user, so disk quotas can make it smaller than the drive's
        /// total free space; a drive that is not ready throws IOException.
        /// </summary>
        internal static long GetAvailableFreeSpace(
          object drive
        ) =>
                ((DriveInfo)drive).AvailableFreeSpace;

        /// <summary>
        /// Returns the button the user chose, such as DialogResult.Yes with YesNo buttons, which
        /// callers compare directly.
        /// </summary>
        internal static DialogResult ShowMessageBox(
          object text,
          object caption,
          MessageBoxButtons buttons,
          MessageBoxIcon icon
        ) =>
                MessageBox.Show((string)text, (string)caption, buttons, icon);

        /// <summary>
        /// The cast lets null through, so a null text returns true here rather than failing.
        /// </summary>
        internal static bool IsNullOrEmpty(
          object text
        ) =>
                string.IsNullOrEmpty((string)text);

        /// <summary>
        /// Size in bytes; the FileInfo may refresh from disk on the first access, and a file that
        /// is missing then throws FileNotFoundException.
        /// </summary>
        internal static long GetFileLength(
          object file
        ) =>
                ((FileInfo)file).Length;

        internal static int GetFileSystemTypeCount(
          object types
        ) =>
                ((List<AlnoZa.DiscBurnerApi.Defs.BurnFileSystemType>)types)
              .Count;

        /// <summary>
        /// Ordinal, case-sensitive comparison; two nulls compare equal, and a null against a string
        /// compares unequal.
        /// </summary>
        internal static bool StringsEqual(
          object first,
          object second
        ) =>
                (string)first == (string)second;
    }
}
