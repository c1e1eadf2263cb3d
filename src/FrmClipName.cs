using System.Windows.Forms;

namespace LiveEditor
{
    /// <summary>
    /// The clip-name form. LivePreview only creates it and never shows it.
    /// </summary>
    public class FrmClipName : Form
    {
    }
}
