using System.Windows.Forms;

namespace LiveEditor
{
    /// <summary>
    /// The editing room's clip search dialog (bn_Search_Click shows it, then reads the filter
    /// classes of ComModules that it sets).
    /// </summary>
    public class FrmSearch : Form
    {
    }
}
