using System.Drawing;
using System.Windows.Forms;

namespace LiveEditor
{
    /// <summary>
    /// Shows a script or a clip's metadata, read-only.
    /// </summary>
    public class FrmPopup : Form
    {
        public TextBox txt_Popup = new TextBox();

        public FrmPopup(string text)
        {
            Text = "Script";
            ClientSize = new Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;
            txt_Popup.Multiline = true;
            txt_Popup.ReadOnly = true;
            txt_Popup.ScrollBars = ScrollBars.Both;
            txt_Popup.Dock = DockStyle.Fill;
            txt_Popup.Text = text;
            Controls.Add(txt_Popup);
        }
    }
}
