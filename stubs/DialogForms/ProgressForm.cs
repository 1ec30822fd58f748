// Stand-in for the framework's job progress window: a progress bar, a list of coloured lines and
// Cancel and Close buttons. It hides instead of closing, so one window serves every job.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoZa.DialogForms
{
    public class ProgressForm : Form
    {
        private const string DefaultCaption = "Progress";
        private readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Top };
        private readonly ListView lines = new ListView
        {
            Dock = DockStyle.Fill,
            View = View.Details,
            HeaderStyle = ColumnHeaderStyle.None,
            FullRowSelect = true
        };
        private readonly Button btnCancel = new Button { Text = "Cancel" };
        private readonly Button btnClose = new Button { Text = "Close" };

        public ProgressForm()
        {
            Text = DefaultCaption;
            ClientSize = new Size(480, 320);
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            lines.Columns.Add(string.Empty, 460);
            lines.Resize += (sender, e) => lines.Columns[0].Width = lines.ClientSize.Width;
            FlowLayoutPanel buttons = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                FlowDirection = FlowDirection.RightToLeft,
                AutoSize = true
            };
            buttons.Controls.Add(btnClose);
            buttons.Controls.Add(btnCancel);
            // The list is added first so that it fills what the bar and the buttons leave.
            Controls.Add(lines);
            Controls.Add(bar);
            Controls.Add(buttons);
            btnCancel.Click += (sender, e) => CancelClick?.Invoke(this, e);
            btnClose.Click += (sender, e) => Hide();
        }

        public event EventHandler CancelClick;

        public void ShowProgressForm(string caption, bool modal)
        {
            Text = string.IsNullOrEmpty(caption) ? DefaultCaption : caption;
            if (modal)
                ShowDialog();
            else
                Show();
        }

        public void HideAndClear()
        {
            Hide();
            lines.Items.Clear();
            bar.Value = 0;
        }

        public void EnableBtnClose(bool enable)
        {
            btnClose.Enabled = enable;
            btnCancel.Enabled = !enable;
        }

        public void SetProgress(int percent)
        {
            bar.Value = Math.Max(0, Math.Min(100, percent));
        }

        public void AddProcessString(string text, Color color)
        {
            ListViewItem item = lines.Items.Add(text);
            item.ForeColor = color;
            item.EnsureVisible();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
