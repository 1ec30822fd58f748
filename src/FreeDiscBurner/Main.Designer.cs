using System.Drawing;
using System.Windows.Forms;

namespace FreeDiscBurner
{
    partial class Main
    {
        private void InitializeComponent()
        {
            this.menuStrip = new MenuStrip();
            this.showMenuItem = new ToolStripMenuItem();
            this.checkForUpdateMenuItem = new ToolStripMenuItem();
            this.cmbRecorders = new ComboBox();
            this.btnAddFiles = new Button();
            this.btnAddFolder = new Button();
            this.btnOpenImage = new Button();
            this.btnUp = new Button();
            this.btnRemove = new Button();
            this.btnBurn = new Button();
            this.btnErase = new Button();
            this.contentList = new ListView();
            this.contextMenu = new ContextMenuStrip();
            this.openMenuItem = new ToolStripMenuItem();
            this.addFilesMenuItem = new ToolStripMenuItem();
            this.removeMenuItem = new ToolStripMenuItem();
            this.removeAllMenuItem = new ToolStripMenuItem();
            this.pasteMenuItem = new ToolStripMenuItem();
            this.selectAllMenuItem = new ToolStripMenuItem();
            this.statusLabel = new Label();
            this.hintLabel = new Label();
            this.busyProgressBar = new ProgressBar();
            this.folderBrowserDialog = new FolderBrowserDialog();
            this.SuspendLayout();
            //
            // menuStrip
            //
            this.menuStrip.Items.AddRange(new ToolStripItem[] { this.showMenuItem, this.checkForUpdateMenuItem });
            this.showMenuItem.Text = "Show";
            this.showMenuItem.Click += new System.EventHandler(this.ShowToolStripMenuItem0Click);
            this.checkForUpdateMenuItem.Text = "Check for updates";
            this.checkForUpdateMenuItem.Click += new System.EventHandler(this.CheckForUpdateMenuItemClick);
            //
            // cmbRecorders: the recorders
            //
            this.cmbRecorders.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbRecorders.Location = new Point(8, 32);
            this.cmbRecorders.Size = new Size(400, 21);
            this.cmbRecorders.SelectedIndexChanged += new System.EventHandler(this._cmbRecorders_SelectedIndexChanged);
            //
            // buttons
            //
            this.btnAddFiles.Text = "Add files";
            this.btnAddFiles.Click += new System.EventHandler(this._burnerForm_BtnAddFilesClick);
            this.btnAddFolder.Text = "Add folder";
            this.btnAddFolder.Click += new System.EventHandler(this.AddFolder_Click);
            this.btnOpenImage.Text = "Open image";
            this.btnOpenImage.Click += new System.EventHandler(this.OpenImageFile_Click);
            this.btnUp.Text = "Up";
            this.btnUp.Click += new System.EventHandler(this.FolderUp_Click);
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.RemoveButton_Click);
            this.btnBurn.Text = "Burn";
            this.btnBurn.Click += new System.EventHandler(this._burnerForm_BtnStartClick);
            this.btnErase.Text = "Erase";
            this.btnErase.Click += new System.EventHandler(this.btnErase_Click);
            Button[] buttons = { this.btnAddFiles, this.btnAddFolder, this.btnOpenImage, this.btnUp, this.btnRemove, this.btnBurn, this.btnErase };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new Point(8 + i * 88, 60);
                buttons[i].Size = new Size(84, 24);
            }
            //
            // contentList: the compilation
            //
            this.contentList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.contentList.Location = new Point(8, 92);
            this.contentList.Size = new Size(624, 260);
            this.contentList.View = View.Details;
            this.contentList.ForeColor = Color.Black;
            this.contentList.FullRowSelect = true;
            this.contentList.AllowDrop = true;
            this.contentList.ContextMenuStrip = this.contextMenu;
            this.contentList.Columns.Add("Name", 260);
            this.contentList.Columns.Add("Date", 140);
            this.contentList.Columns.Add("Type", 100);
            this.contentList.Columns.Add("Size", 100);
            this.contentList.ColumnClick += new ColumnClickEventHandler(this.ContentList_ColumnClick);
            this.contentList.DoubleClick += new System.EventHandler(this.ContentList_DoubleClick);
            this.contentList.DragDrop += new DragEventHandler(this.ContentList_DragDrop);
            this.contentList.DragEnter += new DragEventHandler(this.ContentList_DragEnter);
            this.contentList.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
            //
            // contextMenu
            //
            this.contextMenu.Items.AddRange(new ToolStripItem[] { this.openMenuItem, this.addFilesMenuItem, this.removeMenuItem, this.removeAllMenuItem, this.pasteMenuItem, this.selectAllMenuItem });
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
            this.openMenuItem.Text = "Open";
            this.openMenuItem.Click += new System.EventHandler(this.ContentList_DoubleClick);
            this.addFilesMenuItem.Text = "Add files";
            this.addFilesMenuItem.Click += new System.EventHandler(this._burnerForm_BtnAddFilesClick);
            this.removeMenuItem.Text = "Remove";
            this.removeMenuItem.Click += new System.EventHandler(this.RemoveButton_Click);
            this.removeAllMenuItem.Text = "Remove all";
            this.removeAllMenuItem.Click += new System.EventHandler(this.RemoveAllButton_Click);
            this.pasteMenuItem.Text = "Paste";
            this.pasteMenuItem.Click += new System.EventHandler(this.PasteMenuItem_Click);
            this.selectAllMenuItem.Text = "Select all";
            this.selectAllMenuItem.Click += new System.EventHandler(this.OnSelectAll);
            //
            // status: the text, the hint and the busy indicator in its place
            //
            this.statusLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.statusLabel.Location = new Point(8, 360);
            this.statusLabel.Size = new Size(624, 20);
            this.hintLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.hintLabel.Location = new Point(8, 384);
            this.hintLabel.Size = new Size(624, 20);
            this.hintLabel.Text = (string)GetDragAndDropFilesHereText();
            this.busyProgressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.busyProgressBar.Location = new Point(8, 384);
            this.busyProgressBar.Size = new Size(200, 16);
            this.busyProgressBar.Style = ProgressBarStyle.Marquee;
            this.busyProgressBar.Visible = false;
            //
            // Main
            //
            this.ClientSize = new Size(640, 412);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.cmbRecorders);
            this.Controls.AddRange(buttons);
            this.Controls.Add(this.contentList);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.hintLabel);
            this.Controls.Add(this.busyProgressBar);
            this.MainMenuStrip = this.menuStrip;
            this.Text = StringResources.DiscBurnerAppTitle;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private MenuStrip menuStrip;
        private ToolStripMenuItem showMenuItem;
        private ToolStripMenuItem checkForUpdateMenuItem;
        private ComboBox cmbRecorders;
        private Button btnAddFiles;
        private Button btnAddFolder;
        private Button btnOpenImage;
        private Button btnUp;
        private Button btnRemove;
        private Button btnBurn;
        private Button btnErase;
        private ListView contentList;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem openMenuItem;
        private ToolStripMenuItem addFilesMenuItem;
        private ToolStripMenuItem removeMenuItem;
        private ToolStripMenuItem removeAllMenuItem;
        private ToolStripMenuItem pasteMenuItem;
        private ToolStripMenuItem selectAllMenuItem;
        private Label statusLabel;
        private Label hintLabel;
        private ProgressBar busyProgressBar;
        private FolderBrowserDialog folderBrowserDialog;
    }
}
