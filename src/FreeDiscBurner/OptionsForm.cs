using System.Windows.Forms;

namespace FreeDiscBurner
{
    /// <summary>
    /// The options window: the recorder and write-speed lists that Main fills.
    /// </summary>
    public class OptionsForm : Form
    {
        public ComboBox DriveCombo = new ComboBox();
        public ComboBox SpeedCombo = new ComboBox();

        /// <summary>
        /// Setting names of the saved write speed of each disc family.
        /// </summary>
        public static class PN
        {
            public const string WriteSpeedCD = "WriteSpeedCD";
            public const string WriteSpeedDVD = "WriteSpeedDVD";
            public const string WriteSpeedBluRay = "WriteSpeedBluRay";
        }

        public OptionsForm()
        {
            DriveCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            SpeedCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            DriveCombo.Dock = DockStyle.Top;
            SpeedCombo.Dock = DockStyle.Top;
            Controls.Add(SpeedCombo);
            Controls.Add(DriveCombo);
        }
    }
}
