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
            this.wxm0jwKBAt = new ComboBox();
            this.Ekm0G7NAme = new Button();
            this.eOW0Wabnmf = new Button();
            this.UWM0fWi4eE = new Button();
            this.btnUp = new Button();
            this.uMW0h1Flqn = new Button();
            this.rBw0yWmGKI = new Button();
            this.btnErase = new Button();
            this.h0x0vZma1l = new ListView();
            this.contextMenu = new ContextMenuStrip();
            this.RB701xqodN = new ToolStripMenuItem();
            this.Wah0aPkKXa = new ToolStripMenuItem();
            this.tfI0YjKoLj = new ToolStripMenuItem();
            this.MHm0UgN8B3 = new ToolStripMenuItem();
            this.tCn0Pya6aW = new ToolStripMenuItem();
            this.selectAllMenuItem = new ToolStripMenuItem();
            this.p5F0Lttbe0 = new Label();
            this.nhp0ArXWum = new Label();
            this.Ks70T0lqxb = new ProgressBar();
            this.HU80oATcKY = new FolderBrowserDialog();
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
            // wxm0jwKBAt: the recorders
            //
            this.wxm0jwKBAt.DropDownStyle = ComboBoxStyle.DropDownList;
            this.wxm0jwKBAt.Location = new Point(8, 32);
            this.wxm0jwKBAt.Size = new Size(400, 21);
            this.wxm0jwKBAt.SelectedIndexChanged += new System.EventHandler(this._cmbRecorders_SelectedIndexChanged);
            //
            // buttons
            //
            this.Ekm0G7NAme.Text = "Add files";
            this.Ekm0G7NAme.Click += new System.EventHandler(this._burnerForm_BtnOpenFolderClick);
            this.eOW0Wabnmf.Text = "Add folder";
            this.eOW0Wabnmf.Click += new System.EventHandler(this.AddFolder_Click);
            this.UWM0fWi4eE.Text = "Open image";
            this.UWM0fWi4eE.Click += new System.EventHandler(this.OpenImageFile_Click);
            this.btnUp.Text = "Up";
            this.btnUp.Click += new System.EventHandler(this.FolderUp_Click);
            this.uMW0h1Flqn.Text = "Remove";
            this.uMW0h1Flqn.Click += new System.EventHandler(this.RemoveButton_Click);
            this.rBw0yWmGKI.Text = "Burn";
            this.rBw0yWmGKI.Click += new System.EventHandler(this._burnerForm_BtnStartClick);
            this.btnErase.Text = "Erase";
            this.btnErase.Click += new System.EventHandler(this.btnErase_Click);
            Button[] buttons = { this.Ekm0G7NAme, this.eOW0Wabnmf, this.UWM0fWi4eE, this.btnUp, this.uMW0h1Flqn, this.rBw0yWmGKI, this.btnErase };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new Point(8 + i * 88, 60);
                buttons[i].Size = new Size(84, 24);
            }
            //
            // h0x0vZma1l: the compilation
            //
            this.h0x0vZma1l.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.h0x0vZma1l.Location = new Point(8, 92);
            this.h0x0vZma1l.Size = new Size(624, 260);
            this.h0x0vZma1l.View = View.Details;
            this.h0x0vZma1l.ForeColor = Color.Black;
            this.h0x0vZma1l.FullRowSelect = true;
            this.h0x0vZma1l.AllowDrop = true;
            this.h0x0vZma1l.ContextMenuStrip = this.contextMenu;
            this.h0x0vZma1l.Columns.Add("Name", 260);
            this.h0x0vZma1l.Columns.Add("Date", 140);
            this.h0x0vZma1l.Columns.Add("Type", 100);
            this.h0x0vZma1l.Columns.Add("Size", 100);
            this.h0x0vZma1l.ColumnClick += new ColumnClickEventHandler(this.ContentList_ColumnClick);
            this.h0x0vZma1l.DoubleClick += new System.EventHandler(this.ContentList_DoubleClick);
            this.h0x0vZma1l.DragDrop += new DragEventHandler(this.ContentList_DragDrop);
            this.h0x0vZma1l.DragEnter += new DragEventHandler(this.ContentList_DragEnter);
            this.h0x0vZma1l.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
            //
            // contextMenu
            //
            this.contextMenu.Items.AddRange(new ToolStripItem[] { this.RB701xqodN, this.Wah0aPkKXa, this.tfI0YjKoLj, this.MHm0UgN8B3, this.tCn0Pya6aW, this.selectAllMenuItem });
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
            this.RB701xqodN.Text = "Open";
            this.RB701xqodN.Click += new System.EventHandler(this.ContentList_DoubleClick);
            this.Wah0aPkKXa.Text = "Add files";
            this.Wah0aPkKXa.Click += new System.EventHandler(this._burnerForm_BtnOpenFolderClick);
            this.tfI0YjKoLj.Text = "Remove";
            this.tfI0YjKoLj.Click += new System.EventHandler(this.RemoveButton_Click);
            this.MHm0UgN8B3.Text = "Remove all";
            this.MHm0UgN8B3.Click += new System.EventHandler(this.RemoveAllButton_Click);
            this.tCn0Pya6aW.Text = "Paste";
            this.tCn0Pya6aW.Click += new System.EventHandler(this.PasteMenuItem_Click);
            this.selectAllMenuItem.Text = "Select all";
            this.selectAllMenuItem.Click += new System.EventHandler(this.OnSelectAll);
            //
            // status: the text, the hint and the busy indicator in its place
            //
            this.p5F0Lttbe0.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.p5F0Lttbe0.Location = new Point(8, 360);
            this.p5F0Lttbe0.Size = new Size(624, 20);
            this.nhp0ArXWum.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.nhp0ArXWum.Location = new Point(8, 384);
            this.nhp0ArXWum.Size = new Size(624, 20);
            this.nhp0ArXWum.Text = (string)GetDragAndDropFilesHereText();
            this.Ks70T0lqxb.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.Ks70T0lqxb.Location = new Point(8, 384);
            this.Ks70T0lqxb.Size = new Size(200, 16);
            this.Ks70T0lqxb.Style = ProgressBarStyle.Marquee;
            this.Ks70T0lqxb.Visible = false;
            //
            // Main
            //
            this.ClientSize = new Size(640, 412);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.wxm0jwKBAt);
            this.Controls.AddRange(buttons);
            this.Controls.Add(this.h0x0vZma1l);
            this.Controls.Add(this.p5F0Lttbe0);
            this.Controls.Add(this.nhp0ArXWum);
            this.Controls.Add(this.Ks70T0lqxb);
            this.MainMenuStrip = this.menuStrip;
            this.Text = StringResources.DiscBurnerAppTitle;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private MenuStrip menuStrip;
        private ToolStripMenuItem showMenuItem;
        private ToolStripMenuItem checkForUpdateMenuItem;
        private ComboBox wxm0jwKBAt;
        private Button Ekm0G7NAme;
        private Button eOW0Wabnmf;
        private Button UWM0fWi4eE;
        private Button btnUp;
        private Button uMW0h1Flqn;
        private Button rBw0yWmGKI;
        private Button btnErase;
        private ListView h0x0vZma1l;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem RB701xqodN;
        private ToolStripMenuItem Wah0aPkKXa;
        private ToolStripMenuItem tfI0YjKoLj;
        private ToolStripMenuItem MHm0UgN8B3;
        private ToolStripMenuItem tCn0Pya6aW;
        private ToolStripMenuItem selectAllMenuItem;
        private Label p5F0Lttbe0;
        private Label nhp0ArXWum;
        private ProgressBar Ks70T0lqxb;
        private FolderBrowserDialog HU80oATcKY;
    }
}
